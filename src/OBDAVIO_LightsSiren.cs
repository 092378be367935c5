/*
 * Sets the intensities of three Light groups every frame from Time.time alone, with no timers or
 * stored phase. With sirenOn, groups 1 and 2 alternate by whole second and the headlights blink
 * briefly every four seconds. With flashLightsOn, group 1 pulses about once a second. Lights rise
 * toward 3 much faster than they fall toward 0.
 */
using UnityEngine;

public class OBDAVIO_LightsSiren : MonoBehaviour {
    #region Variables

    public bool sirenOn;
    public bool flashLightsOn;
    public Light[] lightGroup1;
    public Light[] lightGroup2;
    public Light[] headLights;

    #endregion

    void Start() {

    }

    void Update() {
        if (sirenOn)
        {
            // Group 1 lights only in even whole seconds, on every third 1/20 s tick. At Time.time
            // 2.10 the tick is 42 and 42 % 3 is 0, so it rises; at 2.15 the tick is 43, so control
            // goes to the else branch.
            if (Mathf.Approximately((int)Time.time % 2, 0) && Mathf.Approximately((int)(Time.time * 20) % 3, 0))
            {
                foreach (Light light in lightGroup1)
                {
                    // A factor of 50 * deltaTime reaches 1 at 50 fps or lower, so the light jumps
                    // straight to 3.
                    light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime * 50);
                }
            }
            else
            {
                foreach (Light light in lightGroup1)
                {
                    light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 10);
                }

                // In even seconds this test always fails here, so group 2 flashes only in odd
                // seconds.
                if (Mathf.Approximately((int)(Time.time * 20) % 3, 0))
                {
                    foreach (Light light in lightGroup2)
                {
                        light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime * 50);
                    }
                }
                else
                {
                    foreach (Light light in lightGroup2)
                    {
                        light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 10);
                    }
                }
            }

            // True only in the first tenth of every fourth second: at Time.time 8.05 the tick is
            // 80, and 80 % 40 is 0.
            if (Mathf.Approximately((int)(Time.time * 10) % 40, 0))
            {
                foreach (Light light in headLights)
                {
                    light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime * 50);
                }
            }
            else
            {
                foreach (Light light in headLights)
                {
                    light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 10);
                }
            }
        }

        if (flashLightsOn)
        {
            // With both flags set, this block lerps group 1 a second time in the same frame. It
            // rises only on every twentieth tick and otherwise holds on even ticks.
            if (Mathf.Approximately((int)(Time.time * 20) % 2, 0))
            {
                if (Mathf.Approximately((int)(Time.time * 20) % 20, 0))
                {
                    foreach (Light light in lightGroup1)
                    {
                        light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime * 50);
                    }
                }
            }
            else
            {
                foreach (Light light in lightGroup1)
                {
                    light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 10);
                }
            }
        }
    }
}

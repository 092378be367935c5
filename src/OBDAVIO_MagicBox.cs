/*
 * Holds a per-object score, 5000 unless set in the Inspector.
 */
using UnityEngine;

public class OBDAVIO_MagicBox : MonoBehaviour {
    public float score = 5000;
}

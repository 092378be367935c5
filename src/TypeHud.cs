/*
 * Declares the TypeHud enum: no change, increasing or decreasing.
 */
using UnityEngine;
public enum TypeHud { None, Increasing, Decreasing }

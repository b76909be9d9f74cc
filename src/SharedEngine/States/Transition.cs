/*
 * Serializable record that pairs a name with a target state name, an optional State reference and
 * an enable flag.
 */
using UnityEngine;

namespace SharedEngine.States
{
[System.Serializable]
public class Transition
{
    public string name; 					// Item / NextItem
    public string stateName;				// Opening / Idle / Closing 
    public State State { get; set; }
    public bool isEnable = true;
}
}

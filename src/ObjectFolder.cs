/*
 * A ScriptableObject asset type holding one AudioClip reference, ac.
 */
using UnityEngine;

public class ObjectFolder : ScriptableObject
{
    public AudioClip ac;
}

/*
 * Loads the scene named "world" as soon as this component starts.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    public void Start()
    {
        Application.LoadLevel("world");
    }
}

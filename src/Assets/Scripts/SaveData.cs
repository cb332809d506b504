/*
 * Unity component whose Start and Update bodies are empty, so it adds no behavior.
 */
using UnityEngine;

public class SaveData : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}

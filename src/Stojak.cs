/*
 * Declares a component whose Start and Update are empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class Stojak : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
    }
}

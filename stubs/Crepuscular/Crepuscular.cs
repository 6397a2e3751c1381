// Stand-in for the Crepuscular light shafts camera effect: a component the settings turn on or off. Nothing is rendered.
using UnityEngine;

public class Crepuscular : MonoBehaviour { }

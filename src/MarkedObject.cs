/*
 * Adds no data or behaviour; attaching it to a GameObject is all it does.
 */
using UnityEngine;

public class MarkedObject : MonoBehaviour
{}

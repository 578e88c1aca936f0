/*
 * An empty component: it declares no fields or methods, so attaching it adds no behaviour.
 */
using UI;
using UnityEngine;

public class Hierarchy : MonoBehaviour
{
}

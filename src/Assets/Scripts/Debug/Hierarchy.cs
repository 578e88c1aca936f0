using Attributes;
using UI;
using UnityEngine;

public class Hierarchy : MonoBehaviour
{
}

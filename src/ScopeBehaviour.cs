/*
 * Declares an empty Unity component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ScopeBehaviour : MonoBehaviour
{
}

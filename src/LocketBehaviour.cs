/*
 * Empty BoardObject subclass used as the base type for the locket classes.
 */
using UnityEngine;

public class LocketBehaviour : BoardObject
{
}

/*
 * A station type that adds nothing to the ShipStation base class.
 */
using UnityEngine;

public class MiddleOutpost : ShipStation
{
}

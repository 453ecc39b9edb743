/*
 * A mother ship type with no members of its own.
 */
using UnityEngine;

class Valhalla : MotherShip
{
}

/*
 * A ship type with no members of its own beyond Ship.
 */
using UnityEngine;

class MotherShip : Ship
{
	
}

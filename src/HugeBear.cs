/*
 * A ship type that adds nothing to the Ship base class.
 */
using UnityEngine;

public class HugeBear : Ship
{
}

/// <summary>
/// Parameterless signature for plain notifications that carry no data.
/// </summary>
public delegate void Callback();

public delegate void CallbackFloat(float num);

public delegate void CallbackInt(int num);

public delegate void CallbackString(string value);

/// <summary>
/// Discribes the dragdrop gui event.
/// </summary>
public delegate void CallbackVector3(UnityEngine.Vector3 value);

/// <summary>
/// Discirbes the move event when move
/// </summary>
public delegate Control.ShipOprate CallbackOprate(UnityEngine.Vector3 value, int souce);

/// <summary>
/// Hands the weapon itself to listeners, so they can read or act on it directly.
/// </summary>
public delegate void CallbackWeapon(Weapon weapon);

/// <summary>
/// Takes the other Collider2D, as trigger contacts give no Collision2D contact data.
/// </summary>
public delegate void CallbackCollider2D(UnityEngine.Collider2D value);

/// <summary>
/// Discribes the Collider2D enter event.
/// </summary>
public delegate void CallbackCollision2D(UnityEngine.Collision2D value);

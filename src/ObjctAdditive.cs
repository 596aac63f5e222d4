/*
 * Declares a shape enum and delegate signatures for game events such as block destruction, line
 * clears, pickups, hits and deaths.
 */
using UnityEngine;

public enum ObjType {
	Sphere, Cube, Capsule
}

public delegate void dBlockDestroyed(Vector3 pos, int blockType);
/// <summary>
/// Unlike the other delegates this one returns a float, whose meaning the attached handler decides.
/// </summary>
public delegate float dBlockSeqDestroyed(int blocktype, int quantity, int remaining);

public delegate void dBounce();
public delegate void dDie();
public delegate void dExplosion(Vector3 pos);
public delegate void dLineClear(int remaining, int currentLevel);
public delegate void dMineBlock(Vector3 pos);
public delegate void dNotifyHit(Vector3 dir);
public delegate void dNotifyPickup(int pickupType, Vector3 pos);
public delegate void dPlayerEnabledChange(bool isEnabled);
/// <summary>
/// Carries the enemy instance along with a position.
/// </summary>
public delegate void dPlayerHit(AbstractEnemy self, Vector3 pos);
public delegate void hasDied();

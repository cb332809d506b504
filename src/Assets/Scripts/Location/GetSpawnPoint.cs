/*
 * Hands out a fixed start position and rotation from two static arrays; both getters return the
 * first entry, read at the same index.
 */
using UnityEngine;

public class GetSpawnPoint {

	private static Vector3[] points = new[] { 
		new Vector3 (-8388.815f, 423.3f, -817.8778f), 
	};

	private static Vector3[] rotations = new[] {
		Vector3.zero, 

	};



    public GetSpawnPoint() {

    }
    // get emty point for strart game
    public static Vector3 GetPoint()
    {
		return points[0];
    }

    public static Vector3 GetRotation()
    {
        return rotations[0];
    }

}

/*
 * Chooses spawn positions for Spawner; the concrete strategy picks a random point on a rectangle
 * just outside the main orthographic camera's view.
 */
using System;

using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public abstract class SpawnStrategy
{
    public abstract Vector3 GetSpawnPoint();
}
public class SpawnStrategy_OutsideOfCam : SpawnStrategy {
    private float OffsetFromCamera = 3f;
    public override Vector3 GetSpawnPoint() {
        // Half-height is orthographicSize and half-width is that times aspect, each pushed out 3
        // units: size 5 at aspect 16/9 gives sizeY 8 and sizeX about 11.89.
        float sizeY = Camera.main.orthographicSize + OffsetFromCamera;
        float sizeX = Camera.main.orthographicSize * Camera.main.aspect + OffsetFromCamera;
        // Integer Range excludes 4, so one of the enum values 0 to 3 is picked; if that one is
        // None, the point stays at the camera's position.
        EDirection dirSelected = (EDirection)UnityEngine.Random.Range(0, 4);
        Vector3 pos = Vector3.zero;

        switch (dirSelected) {
            case EDirection.Up:
                pos.x = Random.Range(-sizeX, sizeX);
                pos.y = sizeY;
                break;
            case EDirection.Down:
                pos.x = Random.Range(-sizeX, sizeX);
                pos.y = -sizeY;
                break;
            case EDirection.Left:
                pos.x = -sizeX;
                pos.y = Random.Range(-sizeY, sizeY);
                break;
            case EDirection.Right:
                pos.x = sizeX;
                pos.y = Random.Range(-sizeY, sizeY);
                break;
            case EDirection.None:
                break;
            default:
                break;
        }

        // Moves the rectangle to the camera's position, then flattens z onto the 2D plane.
        pos += Camera.main.transform.position;
        pos.z = 0;
        return pos;
    }
}

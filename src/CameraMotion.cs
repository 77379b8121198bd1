using UnityEngine;

public enum CameraMoveMode
{
    FollowCurve,                        // the camera will move along the curve specifeid
    OffsetFromTargetInCameraSpace,      // keeps the camera in a fixed position in camera space
    OffsetFromTargetInObjectSpace,      // keeps the camera in a fixed position in object space
    Move,                               // applies actual movement to camera
    MoveLocal                           // applies actual movement to camera in camera space
}


public enum CameraLookMode
{
    FollowCurveDirection,               // the camera will look in the direction of the forward facing curve found at the closest point
    LookAtCurve,                        // the camera will make sure to look at the curve and the target
    RotateLocal,                        // will always aim in the same rotation relative towards the target
    RotateWorld,                        // will always keep the rotation to that specified
    LookAtTarget,                       // the camera will adjust the facing direction so it looks towards the target position
    SameAsTarget,                       // the camera will adjust its direction the same direction as the target
}

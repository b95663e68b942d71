/*
 * Holds one mission's layout as plain inspector fields with no behaviour of its own. Each
 * LevelPositionData in positions describes one enemy spawn, and the Transform fields mark where
 * the player, the partner, the checkpoints, the doors and the other places stand.
 */
using UnityEngine;

/// <summary>
/// One mission's layout, loaded from Resources/LevelDetails*: where everything stands and which
/// enemies spawn.
/// </summary>
public class LevelSpawnDef : MonoBehaviour
{
    public string levelDescription = string.Empty;
    public string Target_Tag = string.Empty;
    public float runThreshold = 4f;
    public LevelPositionData[] positions;
    public Transform[] CCTVCameraPos;
    public Transform playerPosition;
    public Transform wifePosition;
    public bool MovingPartnerLevel;
    public bool isEscapeLevel;
    public bool ComputerRoomLevel;
    public Transform ComputerRoomPos;
    public Transform lockedDoor;
    public bool initaL_check_point;
    public Transform initaL_check_pos;
    public bool thirdCheckPoint;
    public bool isGrenadeLevel;
    public bool isGasCylinderLevel;
    public Transform EscapeCheckPint;
    public Transform SafeArea;
}

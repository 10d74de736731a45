using UnityEngine;

/// <summary>
/// Marks a level whose scene turns take 180 degrees instead of 90 (LevelCtrl.scenerot).
/// </summary>
public class SceneRot : MonoBehaviour
{
}

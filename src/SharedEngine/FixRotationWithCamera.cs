/*
 * Each LateUpdate turns this object to face along one camera axis chosen by m_fixRotationType:
 * back toward the camera, along its view, or to its right or left. It uses Camera.main when no
 * camera is assigned. Any axis flagged by the m_isMaintain fields is zeroed in that direction
 * before the rotation is built.
 */
using UnityEngine;

namespace SharedEngine {
class FixRotationWithCamera : MonoBehaviour
{
    public enum FixRotationType
    {
        BillBoard,
        BillBoardReverse,
        Right,
        Left
    }

    public FixRotationType m_fixRotationType = FixRotationType.BillBoard;

    public Camera m_camera;

    public bool m_isMaintainX = false;
    public bool m_isMaintainY = false;
    public bool m_isMaintainZ = false;

    // Update is called once per frame
    public void LateUpdate()
    {
        if (null == m_camera)
        {
            m_camera = Camera.main;
        }

        Vector3 rotDir = Vector3.zero;
        switch (m_fixRotationType)
        {
            case FixRotationType.BillBoard:
                // Pointing the object's forward opposite the camera's forward makes its +z face
                // the viewer, which is the usual billboard.
                rotDir = -m_camera.transform.forward;
                break;
            case FixRotationType.BillBoardReverse:
                rotDir = m_camera.transform.forward;
                break;
            case FixRotationType.Right:
                rotDir = m_camera.transform.right;
                break;
            case FixRotationType.Left:
                rotDir = -m_camera.transform.right;
                break;
            default:
                break;
        }

        // 방향이 체크된 축은 제거한다.
        if (m_isMaintainX)
            rotDir.x = 0;

        // Zeroing y flattens the direction onto the horizontal plane. With the default up vector,
        // the object then turns only about the vertical axis and stays upright.
        if (m_isMaintainY)
            rotDir.y = 0;

        if (m_isMaintainZ)
            rotDir.z = 0;

        transform.rotation = Quaternion.LookRotation(rotDir);
    }
}
}

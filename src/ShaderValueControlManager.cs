using System.Collections.Generic;
using UnityEngine;
using Shared.UnityDebug;
/// <summary>
/// 쉐이더에 동적으로 값을 대입해주기 위한 매니져. 인벤토리화 해서 갖고 있다가, 원하는 시점에 계산후 값을 대입시킨다.
/// </summary>
[System.Serializable]
public class ShaderValueControlManager : MonoBehaviour 
{
    /// <summary>
    /// Each property name has at most one controller.
    /// </summary>
    public List<ShaderValueControl> m_shaderControllers = new List<ShaderValueControl>();

    /// <summary>
    /// 대입 명령 추가.
    /// </summary>
    public void AddController( ShaderValueControl controller )
    {
        //Android ES2에선 HasProperty가 항상 false를 리턴함,,
        renderer.material.HasProperty(controller.m_propertyName);

        // 이미 명령 중인 대입은 추가할 수 없다.
        foreach (ShaderValueControl c in this.m_shaderControllers) {
            // A duplicate is logged and dropped; the existing controller keeps running.
            if (c.m_propertyName == controller.m_propertyName) {
                Debug.Log("해당 오브젝트 머티리얼의 해당 프로퍼티에 이미 명령이 존재합니다. 명령 실패!!");
                return;
            }
        }

        // 모두 OK.
        this.m_shaderControllers.Add(controller);
    }

    /// <summary>
    /// 대입 명령 제거.
    /// </summary>
    /// <param name="propertyName">대입_프로퍼티_명.</param>
    public void RemoveController( string propertyName )
    {
        {
            foreach (ShaderValueControl c in this.m_shaderControllers) {
                if (c.m_propertyName == propertyName) {
                    // Changing the list invalidates the foreach enumerator, so the loop must break
                    // at once. Only the first match is removed.
                    this.m_shaderControllers.Remove(c);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 대입 명령 시작.
    /// </summary>
    public void Play()
    {
        m_shaderControllers.ForEach (delegate(ShaderValueControl rhs) {
            rhs.Play ();
        });
    }
    /// <summary>
    /// 대입 명령 중지.
    /// </summary>
    public void Stop()
    {
        m_shaderControllers.ForEach (delegate(ShaderValueControl rhs) {
            rhs.Stop ();
        });
    }

    /// <summary>
    /// 특정 대입명령의 시작.
    /// </summary>
    public void Play( string propertyName )
    {
        ShaderValueControl ctr = m_shaderControllers.Find ( delegate(ShaderValueControl rhs) {
            return rhs.m_propertyName == propertyName;
        } );

        // Unknown names are ignored silently.
        if(ctr == null) 
            return;

        ctr.Play ();
    }

    /// <summary>
    /// 특정 대입명령의 중지.
    /// </summary>
    public void Stop( string propertyName )
    { 
        ShaderValueControl ctr = m_shaderControllers.Find ( delegate(ShaderValueControl rhs) {
            return rhs.m_propertyName == propertyName;
        } );
        
        if(ctr == null) 
            return;
        
        ctr.Stop ();
    }

    #region MonoBehaviour member

    /// <summary>
    /// Start.
    /// </summary>
    public void Start()
    {
        // 대입 명령들을 초기화 시킨다.

        foreach (ShaderValueControl c in this.m_shaderControllers) {
            // Controllers added after Start are not initialised here.
            c.Init(this.gameObject);
        }
    }

    /// <summary>
    /// Update.
    /// </summary>
    public void Update()
    {
        if (m_shaderControllers.Count == 0)
            return;

        // 대입 명령 진행. 프로퍼티 값을 대입시킨다.

        m_shaderControllers.ForEach (delegate(ShaderValueControl rhs) {
            rhs.Update ();
        });

        // 종료된 명령은 제거시킨다.
        m_shaderControllers.RemoveAll (delegate(ShaderValueControl rhs) {
           // Any controller not running is dropped, including stopped ones, so Play cannot restart
           // it afterwards.
           return !rhs.IsRunning;
        });
    }

    #endregion
}

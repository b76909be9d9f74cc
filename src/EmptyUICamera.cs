using UnityEngine;
using SharedEngine.UI;

public class EmptyUICamera : MonoBehaviour
{
    public void Awake()
    {
        Vector3 originPos = transform.localPosition;
        // Scales the UI to match the manager's UI scale.
        transform.localScale = UIManager.Instance.UIScale;
        // Centres on a 1280-wide layout. With a scale of 0.8, x moves left by 1280*0.2/2 = 128.
        originPos.x = originPos.x - ((1280f * (1 - UIManager.Instance.UIScale.x)) / 2);

        transform.position = originPos;
    }

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start()
    {
	
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
    {
	
	}
}

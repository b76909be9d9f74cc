using System;
using SharedEngine.UI;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIAnimationFrame : SharedEngine.States.StateEventScript
{
	/// <summary>
	/// The object whose animation Update watches; OnEnableUI sets it, and an unmatched AniUIType
	/// leaves the previous value, which is null before the first open.
	/// </summary>
	private GameObject m_currentObject;
	private GameObject m_camera;


	/// <summary>
	/// Seconds left before closing once the animation stops; OnEnableUI resets it to 0.3 on each
	/// open.
	/// </summary>
	private float m_deltaTime = 0f;
	private GameObject m_reinforce;
	private GameObject m_gamble;
	private GameObject m_composition;
	private bool m_isOpen = false;

	public void Awake()
	{
		UIRoot root = this.GetComponent<UIRoot>();

		GameObject cameraAsset = Resources.Load("Global/AnimationCamera") as GameObject;
		m_camera = Object.Instantiate(cameraAsset) as GameObject;
		
		cameraAsset = Resources.Load("Global/smith") as GameObject;
		m_reinforce = Object.Instantiate(cameraAsset) as GameObject;
		
		cameraAsset = Resources.Load("Global/diviner") as GameObject;
		m_gamble = Object.Instantiate(cameraAsset) as GameObject;
		
		cameraAsset = Resources.Load("Global/king") as GameObject;
		m_composition = Object.Instantiate(cameraAsset) as GameObject;
		
		m_camera.transform.position = new Vector3(0f, -1000f, 0f);
		m_reinforce.transform.parent = m_camera.transform;
		m_composition.transform.parent = m_camera.transform;
		m_gamble.transform.parent = m_camera.transform;
		// After parenting, position still holds the instantiated world position, so writing it as
		// localPosition turns the prefab's own position into an offset from the camera.
		m_reinforce.transform.localPosition = m_reinforce.transform.position;
		m_composition.transform.localPosition = m_composition.transform.position;
		m_gamble.transform.localPosition = m_gamble.transform.position;
		
		// Only the camera is marked, and the three children persist with it because they are in
		// its hierarchy.
		Object.DontDestroyOnLoad(m_camera);
	}

	public override void OnEnableUI()
	{
		m_camera.SetActive(true);
		m_isOpen = true;
		
		switch (GlobalData.AniUIType)
		{
			case AnimationUIType.Composition:
				m_composition.SetActive(true);
				m_reinforce.SetActive(false);
				m_gamble.SetActive(false);
				m_currentObject = m_composition;
				break;
			case AnimationUIType.Gamble:
				m_gamble.SetActive(true);
				m_composition.SetActive(false);
				m_reinforce.SetActive(false);
				m_currentObject = m_gamble;
				break;
			case AnimationUIType.Reinforce:
				m_reinforce.SetActive(true);
				m_gamble.SetActive(false);
				m_composition.SetActive(false);
				m_currentObject = m_reinforce;
				break;
		}

		m_deltaTime = 0.3f;
	}

	public override void OnDisableUI()
	{
		m_composition.SetActive(false);
		m_reinforce.SetActive(false);
		m_gamble.SetActive(false);
		// m_isOpen stays true here, but Update also checks m_camera.activeSelf, so it does nothing
		// while the camera is inactive.
		m_camera.SetActive(false);		
	}

	public override void OnFocus()
	{
		return;
	}

	public override void OnLostFocus()
	{
		return;
	}

	public void Update()
	{
		if (!m_isOpen)
		{
			return;
		}
		
		// The countdown runs only while the chosen animation is stopped; 0.3 s drops below zero
		// after about 19 frames at 60 fps.
		if (m_camera.activeSelf && !m_currentObject.animation.isPlaying)
		{
			m_deltaTime -= Time.deltaTime;
			if (0f > m_deltaTime)
			{
				UIManager.Instance.Close("AnimationFrame");
				// Clearing the flag makes the Close call happen once per opening.
				m_isOpen = false;
			}
		}
	}
}

/*
 * Loads one movie path into each of two media player controllers as soon as the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoStartMovies : MonoBehaviour
	{
[SerializeField]
	private MediaPlayerCtrl m_k3Dmcr;

[SerializeField]
	private MediaPlayerCtrl m_k2Dmcr;

[SerializeField]
	string m_kMovePath3D; 

[SerializeField]
	string m_kMovePath2D;

	void Start()
		{
		m_k3Dmcr.Load(m_kMovePath3D);
		m_k2Dmcr.Load(m_kMovePath2D);
		} 
	}

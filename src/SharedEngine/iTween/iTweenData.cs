/*
 * Plain holder with only public fields and no behaviour. It groups path, amount, colour, audio,
 * look, position, scale and rotation values with the tween's target, identifiers, count, timing,
 * loop, ease, space and flags. Fields keep their C# defaults (null, zero, false, first enum value)
 * until something assigns them, and nothing here does, so the code that fills an instance decides
 * which fields carry meaning.
 */
using UnityEngine;

namespace SharedEngine.iTween
{
	/// <summary>
	/// Holds all the necessary variables needed during any given tween.
	/// </summary>
	public class iTweenData
	{
		public Vector3[] vector3path;
		public Transform[] transformpath;
		public bool movetopath;
		public bool orienttopath;
		public bool includechildren;
		
		public Vector3 vector3amount;
		public float floatamount;
		public Color color;
		public float speed;

		public float a;
		public float alpha;
		
		public AudioSource audiosource;
		public AudioClip audioclip;
		public float volume;
		public float pitch;
		
		public string axis;
		public float lookahead;
		public float looktime;
		public Vector3 up;
		public Transform looktransformtarget;
		public Vector3 lookvector3target;
		public Transform transformposition;
		public Vector3 vector3position;
		public Transform transformscale;
		public Vector3 vector3scale;
		public Transform transformrotation;
		public Vector3 vector3rotation;
		
		public GameObject target;
		public string id;
		public string type;
		public string method;
		public string name;
		
		public int count;
		public float time;
		public float delay;
		public NamedValueColor namedcolorvalue;
		public LoopType looptype;
		public EaseType easetype;
		public Space space;
		public bool islocal;
		public bool ignoretimescale;
		public bool ischild;
	}
}

using UnityEngine;

namespace SharedEngine.iTween
{
	/// <summary>
	/// One tween described by an iTweenData and run by iTweenManager. The data's type picks what
	/// changes ("move", "scale", "rotate", "shake", "punch", "color", "audio", "look", "stab") and
	/// its method how the end value is given ("to" an absolute value, "by"/"add" an amount;
	/// shake and punch take "position", "scale" or "rotation").
	/// </summary>
	public class iTween
	{
		private delegate void ApplyTween();

		public iTweenData data;
		public string _name;
		public float time;
		public float delay;
		public bool isRunning;
		public bool reverse;
		public float percentage;
		public float lastRealTime;

		private float runningTime;
		private EasingFunction ease;
		private ApplyTween apply;
		private Transform thisTransform;

		// [0] start, [1] end, [2] current
		private Vector3[] vector3s = new Vector3[3];
		private Color[] colors = new Color[3];
		private float[] floats = new float[3];
		private CRSpline path;
		private AudioSource audioSource;

		/// <summary>
		/// A time of zero or less takes one second. Tweens on "move" with a speed take as long as
		/// the distance needs at that speed; that is worked out in GenerateTargets.
		/// </summary>
		public void Initialize()
		{
			_name = data.name;
			time = 0f < data.time ? data.time : 1f;
			delay = data.delay;
			ease = iTweenEase.GetEasingFunction(data.easetype);
			thisTransform = data.target.transform;

			isRunning = false;
			reverse = false;
			percentage = 0f;
			runningTime = 0f;
		}

		public void GenerateTargets()
		{
			switch (data.type)
			{
				case "move":
					GenerateMoveTargets();
					break;
				case "scale":
					GenerateScaleTargets();
					break;
				case "rotate":
					GenerateRotateTargets();
					break;
				case "shake":
				case "punch":
					GenerateShakeTargets();
					break;
				case "color":
					GenerateColorTargets();
					break;
				case "audio":
					GenerateAudioTargets();
					break;
				case "look":
					GenerateLookTargets();
					break;
				case "stab":
					apply = ApplyStab;
					break;
				default:
					Debug.Log("iTween : " + data.type + " 트윈은 지원하지 않습니다.");
					apply = ApplyNothing;
					break;
			}
		}

		public void TweenStart()
		{
			isRunning = true;
		}

		/// <summary>
		/// Applies the value for the current progress, then moves the progress on. The delay
		/// holds the start value until it has passed.
		/// </summary>
		public void TweenUpdate()
		{
			float deltaTime = DeltaTime();

			if (0f < delay)
			{
				delay -= deltaTime;
				return;
			}

			apply();

			runningTime += deltaTime;
			percentage = runningTime / time;
			if (reverse)
				percentage = 1f - percentage;
		}

		/// <summary>
		/// Applies the end value. A looping tween starts again from the start, a ping-pong one
		/// turns around; any other stops.
		/// </summary>
		public void TweenComplete()
		{
			percentage = reverse ? 0f : 1f;
			apply();

			runningTime = 0f;
			switch (data.looptype)
			{
				case LoopType.loop:
					percentage = 0f;
					apply();
					break;
				case LoopType.pingPong:
					reverse = !reverse;
					break;
				default:
					isRunning = false;
					break;
			}
		}

		private float DeltaTime()
		{
			if (false == data.ignoretimescale)
				return Time.deltaTime;

			float now = Time.realtimeSinceStartup;
			float deltaTime = now - lastRealTime;
			lastRealTime = now;
			return deltaTime;
		}

		private Vector3 CurrentPosition
		{
			get { return data.islocal ? thisTransform.localPosition : thisTransform.position; }
			set
			{
				if (data.islocal)
					thisTransform.localPosition = value;
				else
					thisTransform.position = value;
			}
		}

		private Quaternion CurrentRotation
		{
			get { return data.islocal ? thisTransform.localRotation : thisTransform.rotation; }
			set
			{
				if (data.islocal)
					thisTransform.localRotation = value;
				else
					thisTransform.rotation = value;
			}
		}

		/// <summary>
		/// An amount in Space.Self is turned into a world direction first.
		/// </summary>
		private Vector3 Amount
		{
			get
			{
				if (Space.Self == data.space && false == data.islocal)
					return thisTransform.TransformDirection(data.vector3amount);
				return data.vector3amount;
			}
		}

		private void GenerateMoveTargets()
		{
			vector3s[0] = vector3s[2] = CurrentPosition;

			// A path runs from the current position through every point, with the ends doubled as
			// the spline's control points.
			Vector3[] points = data.vector3path;
			if (null != data.transformpath)
			{
				points = new Vector3[data.transformpath.Length];
				for (int i = 0; i < points.Length; ++i)
					points[i] = data.transformpath[i].position;
			}

			if (null != points && 0 < points.Length)
			{
				Vector3[] splinePoints = new Vector3[points.Length + 3];
				splinePoints[1] = vector3s[0];
				for (int i = 0; i < points.Length; ++i)
					splinePoints[i + 2] = points[i];
				splinePoints[0] = splinePoints[1];
				splinePoints[splinePoints.Length - 1] = splinePoints[splinePoints.Length - 2];
				path = new CRSpline(splinePoints);
				vector3s[1] = points[points.Length - 1];
				apply = ApplyMovePath;
			}
			else
			{
				if ("to" == data.method)
					vector3s[1] = null != data.transformposition ? data.transformposition.position : data.vector3position;
				else
					vector3s[1] = vector3s[0] + Amount;
				apply = ApplyMove;
			}

			if (0f < data.speed)
				time = Mathf.Max(Vector3.Distance(vector3s[0], vector3s[1]) / data.speed, 0.0001f);
		}

		private void GenerateScaleTargets()
		{
			vector3s[0] = vector3s[2] = thisTransform.localScale;

			if ("to" == data.method)
				vector3s[1] = null != data.transformscale ? data.transformscale.localScale : data.vector3scale;
			else if ("by" == data.method)
				vector3s[1] = new Vector3(vector3s[0].x * data.vector3amount.x, vector3s[0].y * data.vector3amount.y, vector3s[0].z * data.vector3amount.z);
			else
				vector3s[1] = vector3s[0] + data.vector3amount;

			apply = ApplyScale;
		}

		/// <summary>
		/// "by" counts whole turns, so an amount of 1 on y turns once around.
		/// </summary>
		private void GenerateRotateTargets()
		{
			vector3s[0] = vector3s[2] = CurrentRotation.eulerAngles;

			if ("to" == data.method)
			{
				vector3s[1] = null != data.transformrotation ? data.transformrotation.rotation.eulerAngles : data.vector3rotation;
				// The shorter way round is taken, so 350 to 10 turns 20 degrees.
				vector3s[1] = new Vector3(Clerp(vector3s[0].x, vector3s[1].x), Clerp(vector3s[0].y, vector3s[1].y), Clerp(vector3s[0].z, vector3s[1].z));
			}
			else if ("by" == data.method)
				vector3s[1] = vector3s[0] + data.vector3amount * 360f;
			else
				vector3s[1] = vector3s[0] + data.vector3amount;

			apply = ApplyRotate;
		}

		private void GenerateShakeTargets()
		{
			switch (data.method)
			{
				case "scale":
					vector3s[0] = thisTransform.localScale;
					break;
				case "rotation":
					vector3s[0] = CurrentRotation.eulerAngles;
					break;
				default:
					vector3s[0] = CurrentPosition;
					break;
			}
			vector3s[1] = data.vector3amount;

			if ("punch" == data.type)
				apply = ApplyPunch;
			else
				apply = ApplyShake;
		}

		private void GenerateColorTargets()
		{
			colors[0] = colors[2] = GetMaterialColor();
			colors[1] = data.color;
			apply = ApplyColor;
		}

		/// <summary>
		/// Only the volume is tweened.
		/// </summary>
		private void GenerateAudioTargets()
		{
			audioSource = null != data.audiosource ? data.audiosource : data.target.GetComponent<AudioSource>();
			floats[0] = floats[2] = audioSource.volume;
			floats[1] = data.volume;
			apply = ApplyAudio;
		}

		private void GenerateLookTargets()
		{
			Vector3 lookTarget = null != data.looktransformtarget ? data.looktransformtarget.position : data.lookvector3target;

			vector3s[0] = vector3s[2] = thisTransform.rotation.eulerAngles;
			vector3s[1] = iTweenUpdateFunction.LookRotation(thisTransform, lookTarget, data.axis).eulerAngles;
			vector3s[1] = new Vector3(Clerp(vector3s[0].x, vector3s[1].x), Clerp(vector3s[0].y, vector3s[1].y), Clerp(vector3s[0].z, vector3s[1].z));
			apply = ApplyLook;
		}

		private Vector3 Ease(Vector3 start, Vector3 end)
		{
			return new Vector3(ease(start.x, end.x, percentage), ease(start.y, end.y, percentage), ease(start.z, end.z, percentage));
		}

		private void ApplyNothing()
		{
		}

		private void ApplyMove()
		{
			vector3s[2] = Ease(vector3s[0], vector3s[1]);
			CurrentPosition = vector3s[2];
		}

		private void ApplyMovePath()
		{
			float t = ease(0f, 1f, percentage);
			vector3s[2] = path.Interp(Mathf.Clamp(t, 0f, 1f));

			// Facing along the path looks a little ahead of the current point.
			if (data.orienttopath)
			{
				Vector3 ahead = path.Interp(Mathf.Clamp(t + Mathf.Max(data.lookahead, 0.05f), 0f, 1f));
				if (Vector3.zero != ahead - vector3s[2])
					thisTransform.rotation = Quaternion.LookRotation(ahead - vector3s[2]);
			}

			thisTransform.position = vector3s[2];
		}

		private void ApplyScale()
		{
			vector3s[2] = Ease(vector3s[0], vector3s[1]);
			thisTransform.localScale = vector3s[2];
		}

		private void ApplyRotate()
		{
			vector3s[2] = Ease(vector3s[0], vector3s[1]);
			CurrentRotation = Quaternion.Euler(vector3s[2]);
		}

		/// <summary>
		/// A random offset within the amount that shrinks to nothing at the end.
		/// </summary>
		private void ApplyShake()
		{
			float diminish = 1f - percentage;
			Vector3 amount = vector3s[1];
			Vector3 offset = new Vector3(Random.Range(-amount.x, amount.x) * diminish, Random.Range(-amount.y, amount.y) * diminish, Random.Range(-amount.z, amount.z) * diminish);
			ApplyOffset(offset);
		}

		private void ApplyPunch()
		{
			Vector3 amount = vector3s[1];
			Vector3 offset = new Vector3(iTweenEase.Punch(amount.x, percentage), iTweenEase.Punch(amount.y, percentage), iTweenEase.Punch(amount.z, percentage));
			ApplyOffset(offset);
		}

		private void ApplyOffset(Vector3 offset)
		{
			switch (data.method)
			{
				case "scale":
					thisTransform.localScale = vector3s[0] + offset;
					break;
				case "rotation":
					CurrentRotation = Quaternion.Euler(vector3s[0] + offset);
					break;
				default:
					CurrentPosition = vector3s[0] + offset;
					break;
			}
		}

		private void ApplyColor()
		{
			colors[2] = new Color(ease(colors[0].r, colors[1].r, percentage), ease(colors[0].g, colors[1].g, percentage),
				ease(colors[0].b, colors[1].b, percentage), ease(colors[0].a, colors[1].a, percentage));

			Renderer renderer = data.target.renderer;
			if (null != renderer)
				renderer.material.SetColor(data.namedcolorvalue.ToString(), colors[2]);
		}

		private void ApplyAudio()
		{
			floats[2] = ease(floats[0], floats[1], percentage);
			audioSource.volume = floats[2];
		}

		private void ApplyLook()
		{
			vector3s[2] = Ease(vector3s[0], vector3s[1]);
			thisTransform.rotation = Quaternion.Euler(vector3s[2]);
		}

		/// <summary>
		/// Plays the clip once when the tween starts.
		/// </summary>
		private void ApplyStab()
		{
			if (0f != runningTime || null == data.audioclip)
				return;

			AudioSource source = null != data.audiosource ? data.audiosource : data.target.GetComponent<AudioSource>();
			if (null != source)
				source.PlayOneShot(data.audioclip);
		}

		private Color GetMaterialColor()
		{
			Renderer renderer = data.target.renderer;
			if (null == renderer)
				return Color.white;

			string propertyName = data.namedcolorvalue.ToString();
			if (false == renderer.material.HasProperty(propertyName))
				return Color.white;

			return renderer.material.GetColor(propertyName);
		}

		/// <summary>
		/// The end angle nearest to start; for example start 350 and end 10 give 370.
		/// </summary>
		private static float Clerp(float start, float end)
		{
			float difference = end - start;
			if (difference > 180f)
				return end - 360f;
			if (difference < -180f)
				return end + 360f;
			return end;
		}
	}
}

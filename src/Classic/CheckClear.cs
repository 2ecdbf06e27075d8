/*
 * Tracks a sequence of target orientations for one rotatable object and judges whether the player
 * has matched the current one. Reset fills ClearRotation with random targets. Check compares the
 * object's rotation with the target at index m_count, then either advances and raises
 * OnTargetClear or starts GameControl's game-over coroutine. For the three named objects, matching
 * goes through SimpleClearRotations, so any orientation in the same group counts; other objects
 * need a direct angular match. SetRotateTarget must be called before Reset or Check, and
 * MapControl on the same GameObject supplies the start rotation.
 */
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Classic
{
	public class CheckClear : MonoBehaviour
	{
		public delegate IEnumerator IEAction ();

		public System.Action OnTargetClear;
		public IEAction OnGameOver;

		/// <summary>
		/// Target Euler angles for the stage. Its length sets how many matches clear the stage, and
		/// Reset overwrites the entries in place without resizing.
		/// </summary>
		public Vector3[] ClearRotation;

		GameObject rotateTarget;
		/// <summary>
		/// Number of targets matched so far, which is also the index of the current target; it
		/// reaches ClearRotation.Length when the stage is clear.
		/// </summary>
		int m_count  = 0;
		MapControl mapControl;
		/// <summary>
		/// Tolerance in degrees for Quaternion.Angle; with 10, a rotation 8 degrees off passes and
		/// one 12 degrees off fails.
		/// </summary>
		public float ClearEase = 10.0f;

		string[] simpleCubeNames = new string[] { "Object00", "Object01", "Object02" };
		/// <summary>
		/// Groups of Euler angles for each name. NearEnoughtToClear accepts when the target and the
		/// current rotation both lie near members of one group, and Reset takes the first entry of
		/// a random group as a target.
		/// </summary>
		Dictionary<string, List<List<Vector3>>> SimpleClearRotations = new Dictionary<string,List<List<Vector3>>>() {
			{ "Object00", new List<List<Vector3>>(){
				new List<Vector3>(){
					new Vector3(0, 0, 0), new Vector3(0, 90, 0), new Vector3(0, 180, 0), new Vector3(0, 270, 0), new Vector3(180, 0, 180), new Vector3(180, 90, 180), new Vector3(180, 180, 180), new Vector3(180, 270, 180)
				}, new List<Vector3>(){
					new Vector3(0, 0, 90), new Vector3(0, 180, 270), new Vector3(90, 0, 90), new Vector3(90, 90, 180), new Vector3(90, 180, 270), new Vector3(90, 270, 0), new Vector3(180, 0, 90), new Vector3(180, 180, 270), new Vector3(270, 0, 90), new Vector3(270, 90, 0), new Vector3(270, 180, 270), new Vector3(270, 270, 180)
				}, new List<Vector3>(){
					new Vector3(0, 0, 180), new Vector3(0, 90, 180), new Vector3(0, 180, 180), new Vector3(0, 270, 180), new Vector3(180, 0, 0), new Vector3(180, 90, 0), new Vector3(180, 180, 0), new Vector3(180, 270, 0)
				}, new List<Vector3>(){
					new Vector3(0, 0, 270), new Vector3(0, 180, 90), new Vector3(90, 0, 270), new Vector3(90, 90, 0), new Vector3(90, 180, 90), new Vector3(90, 270, 180), new Vector3(180, 0, 270), new Vector3(180, 180, 90), new Vector3(270, 0, 270), new Vector3(270, 90, 180), new Vector3(270, 180, 90), new Vector3(270, 270, 0)
				}, new List<Vector3>(){
					new Vector3(0, 90, 90), new Vector3(0, 270, 270), new Vector3(90, 0, 0), new Vector3(90, 90, 90), new Vector3(90, 180, 180), new Vector3(90, 270, 270), new Vector3(180, 90, 90), new Vector3(180, 270, 270), new Vector3(270, 0, 180), new Vector3(270, 90, 90), new Vector3(270, 180, 0), new Vector3(270, 270, 270)
				}, new List<Vector3>(){
					new Vector3(0, 90, 270), new Vector3(0, 270, 90), new Vector3(90, 0, 180), new Vector3(90, 90, 270), new Vector3(90, 180, 0), new Vector3(90, 270, 90), new Vector3(180, 90, 270), new Vector3(180, 270, 90), new Vector3(270, 0, 0), new Vector3(270, 90, 270), new Vector3(270, 180, 180), new Vector3(270, 270, 90)
				}
			} },
			{ "Object01", new List<List<Vector3>>(){
				new List<Vector3>(){
					new Vector3(0, 0, 0), new Vector3(0, 180, 90), new Vector3(180, 0, 270), new Vector3(180, 180, 180)
				}, new List<Vector3>(){
					new Vector3(0, 0, 90), new Vector3(0, 180, 0), new Vector3(180, 0, 180), new Vector3(180, 180, 270)
				}, new List<Vector3>(){
					new Vector3(0, 0, 180), new Vector3(0, 180, 270), new Vector3(180, 0, 90), new Vector3(180, 180, 0)
				}, new List<Vector3>(){
					new Vector3(0, 0, 270), new Vector3(0, 180, 180), new Vector3(180, 0, 0), new Vector3(180, 180, 90)
				}, new List<Vector3>(){
					new Vector3(0, 90, 0), new Vector3(0, 90, 90), new Vector3(0, 270, 0), new Vector3(0, 270, 90), new Vector3(180, 90, 180), new Vector3(180, 90, 270), new Vector3(180, 270, 180), new Vector3(180, 270, 270)
				}, new List<Vector3>(){
					new Vector3(0, 90, 180), new Vector3(0, 90, 270), new Vector3(0, 270, 180), new Vector3(0, 270, 270), new Vector3(180, 90, 0), new Vector3(180, 90, 90), new Vector3(180, 270, 0), new Vector3(180, 270, 90)
				}, new List<Vector3>(){
					new Vector3(90, 0, 0), new Vector3(90, 0, 270), new Vector3(90, 90, 0), new Vector3(90, 90, 90), new Vector3(90, 180, 90), new Vector3(90, 180, 180), new Vector3(90, 270, 180), new Vector3(90, 270, 270), new Vector3(270, 0, 0), new Vector3(270, 0, 270), new Vector3(270, 90, 180), new Vector3(270, 90, 270), new Vector3(270, 180, 90), new Vector3(270, 180, 180), new Vector3(270, 270, 0), new Vector3(270, 270, 90)
				}, new List<Vector3>(){
					new Vector3(90, 0, 90), new Vector3(90, 0, 180), new Vector3(90, 90, 180), new Vector3(90, 90, 270), new Vector3(90, 180, 0), new Vector3(90, 180, 270), new Vector3(90, 270, 0), new Vector3(90, 270, 90), new Vector3(270, 0, 90), new Vector3(270, 0, 180), new Vector3(270, 90, 0), new Vector3(270, 90, 90), new Vector3(270, 180, 0), new Vector3(270, 180, 270), new Vector3(270, 270, 180), new Vector3(270, 270, 270)
				}
			} },
			{ "Object02", new List<List<Vector3>>(){
				new List<Vector3>(){
					new Vector3(0, 0, 0), new Vector3(0, 180, 90), new Vector3(180, 0, 270), new Vector3(180, 180, 180), new Vector3(180, 270, 270), new Vector3(270, 270, 0), new Vector3(270, 270, 90), new Vector3(0, 90, 0), new Vector3(0, 90, 90), new Vector3(180, 270, 180), new Vector3(270, 0, 0), new Vector3(270, 0, 270), new Vector3(270, 90, 180), new Vector3(270, 90, 270), new Vector3(270, 180, 90), new Vector3(270, 180, 180)
				}, new List<Vector3>(){
					new Vector3(0, 0, 90), new Vector3(0, 180, 0), new Vector3(0, 270, 0), new Vector3(0, 270, 90), new Vector3(180, 0, 180), new Vector3(180, 90, 180), new Vector3(180, 90, 270), new Vector3(180, 180, 270), new Vector3(270, 0, 90), new Vector3(270, 0, 180), new Vector3(270, 90, 0), new Vector3(270, 90, 90), new Vector3(270, 180, 0), new Vector3(270, 180, 270), new Vector3(270, 270, 180), new Vector3(270, 270, 270)
				}, new List<Vector3>(){
					new Vector3(0, 0, 180), new Vector3(0, 180, 270), new Vector3(0, 270, 180), new Vector3(0, 270, 270), new Vector3(90, 0, 90), new Vector3(90, 0, 180), new Vector3(90, 90, 180), new Vector3(90, 90, 270), new Vector3(90, 180, 0), new Vector3(90, 180, 270), new Vector3(90, 270, 0), new Vector3(90, 270, 90), new Vector3(180, 0, 90), new Vector3(180, 90, 0), new Vector3(180, 90, 90), new Vector3(180, 180, 0)
				}, new List<Vector3>(){
					new Vector3(0, 0, 270), new Vector3(0, 90, 180), new Vector3(0, 90, 270), new Vector3(0, 180, 180), new Vector3(90, 0, 0), new Vector3(90, 0, 270), new Vector3(90, 90, 0), new Vector3(90, 90, 90), new Vector3(90, 180, 90), new Vector3(90, 180, 180), new Vector3(90, 270, 180), new Vector3(90, 270, 270), new Vector3(180, 0, 0), new Vector3(180, 180, 90), new Vector3(180, 270, 0), new Vector3(180, 270, 90)
				}
			} }
		};

		void Start ()
		{
			mapControl = GetComponent<MapControl>();
		}
		public void SetRotateTarget(GameObject target)
		{
			rotateTarget = target;
		}
		/// <summary>
		/// OnTargetClear must be assigned. A success advances to the next target and then notifies;
		/// a miss hands control to GameControl.OnGameOver(true) on this GameObject.
		/// </summary>
		public void Check()
		{
			if (NearEnoughtToClear())
			{
				m_count++;
				OnTargetClear();
			}
			else
			{
				StartCoroutine(GetComponent<GameControl>().OnGameOver(true));
			}
		}

		public bool IsStageClear()
		{
			// With three targets this becomes true after the third successful Check.
			return ClearRotation.Length == m_count;
		}

		public Vector3 GetClearRotation()
		{
			if (IsStageClear())
			{
				// Past the last target there is no index to read, so the zero rotation is returned
				// instead.
				return new Vector3(0, 0, 0);
			}
			return ClearRotation[m_count];
		}
		public void Reset()
		{
			m_count = 0;
			Vector3 rotation;
			// Instantiated prefabs carry a "(Clone)" suffix, so it is stripped before the lookup;
			// an unmatched name gives -1 and selects the random fallback below.
			int cubeIndex = System.Array.IndexOf(simpleCubeNames, rotateTarget.name.Replace("(Clone)", string.Empty));

			for (int cnt = 0; cnt < ClearRotation.Length; cnt++)
			{

				if (cubeIndex >= 0)
				{
					List<List<Vector3>> rotations = SimpleClearRotations[simpleCubeNames[cubeIndex]];
					// Random.Range with ints excludes the upper bound, so every group can be
					// chosen.
					int rotationIndex = Random.Range(0, rotations.Count);

					rotation = rotations[rotationIndex][0];
				}
				else
				{
					// Fallback targets take x and y from 0, 90, 180 or 270 and keep z at 0, e.g.
					// (90, 270, 0).
					rotation = new Vector3(Random.Range(0, 4) * 90, Random.Range(0, 4) * 90, 0);
				}

				// The first target may not be the zero rotation, and each later one must be more
				// than 10 away from the previous one in raw Euler components; (0,90,0) after
				// (0,0,0) is 90 away and kept, while a repeat is 0 away and rejected.
				if (
					(cnt == 0 && rotation != new Vector3(0, 0, 0))
					||
					(cnt != 0 && Vector3.Distance(rotation, ClearRotation[cnt - 1]) > 10)
				)
				{
					ClearRotation[cnt] = rotation;
				}
				else
				{
					// Decrementing makes the loop redraw the same slot, so Reset keeps drawing
					// until every slot holds an accepted value.
					cnt--;
				}
			}
			// GetInt returns 0 when the key is unset, so this fixed first target applies until a
			// non-zero value is stored under that key.
			if (PlayerPrefs.GetInt("RotateTutorial") == 0)
			{
				ClearRotation[0] = new Vector3(270, 270, 0);
			}
		}
		bool NearEnoughtToClear()
		{
			int cubeIndex = System.Array.IndexOf(simpleCubeNames, rotateTarget.name.Replace("(Clone)", string.Empty));

			if (cubeIndex >= 0)
			{
				// The flags are reset for each group, so a pass needs the target and the current
				// rotation to land in the same group, possibly through different entries.
				foreach (List<Vector3> rotations in SimpleClearRotations[simpleCubeNames[cubeIndex]])
				{
					bool isTarget = false;
					bool isCube = false;
					foreach (Vector3 rotation in rotations)
					{
						// Each entry is composed with MapControl's start rotation (start * entry)
						// and compared with the target; the next test compares the same rotation
						// with the object's actual transform.
						if (Quaternion.Angle(mapControl.StartRotation() * Quaternion.Euler(rotation), Quaternion.Euler(GetClearRotation())) < ClearEase)
						{
							isTarget = true;
						}
						if (Quaternion.Angle(mapControl.StartRotation() * Quaternion.Euler(rotation), rotateTarget.transform.rotation) < ClearEase)
						{
							isCube = true;
						}
						if (isTarget && isCube)
						{
							return true;
						}
					}
				}
				return false;
			}

			// Objects without a table must match the target orientation directly, within ClearEase
			// degrees.
			return Quaternion.Angle(rotateTarget.transform.rotation, Quaternion.Euler(GetClearRotation())) < ClearEase;
		}

		Vector3 GetDiffRotation()
		{
			// Euler angles are subtracted component by component with no wrapping, so 350 against
			// 0 gives 350 rather than -10.
			return rotateTarget.transform.eulerAngles - GetClearRotation();
		}
	}
}

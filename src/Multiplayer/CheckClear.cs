/*
 * Decides whether the player's rotated shape is within ClearEase degrees of the current goal
 * orientation, and reports clear, fail or skip to GameControl. Goals are Euler angles filled by
 * the Reset RPC and used in order through m_count. Every Check, forced clear and skip advances
 * m_count by one. For the three shape names in the table, any orientation in the same group as the
 * goal counts. FindNearestTargetRotation picks, from that same group, the listed pose closest to a
 * starting pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Multiplayer
{
public class CheckClear : MonoBehaviour
{
	/// <summary>
	/// One goal orientation per target, indexed by m_count. The length, set in Awake, is the number
	/// of targets in a stage.
	/// </summary>
	Vector3[]				m_clearRotation;
	
	private	GameObject		m_rotateTarget;
	private int				m_count;
	
	/// <summary>
	/// Tolerance in degrees for every angle comparison in this class.
	/// </summary>
	public float			ClearEase = 10.0f;
	private MapControl		m_mapControl;
	private GameControl		m_gameControl;
	private GameNetHandle	m_gameNetHandle;
	
	/// <summary>
	/// Matched against the rotate target's name after "(Clone)" is removed. Any other name falls
	/// back to a direct angle check.
	/// </summary>
	private string[] m_simpleCubeNames = new string[]{"Object00", "Object01", "Object02"};
	/// <summary>
	/// Maps each shape name to groups of Euler triples. The code treats every triple in one inner
	/// list as the same goal.
	/// </summary>
	private Dictionary<string, List<List<Vector3>>> m_simpleClearRotations = new Dictionary<string, List<List<Vector3>>>(){
		{"Object00", new List<List<Vector3>>(){
			new List<Vector3>(){
				// Object00 has six groups. Reset always reads this shape's table and takes the
				// first entry of a group, whatever shape is active.
				new Vector3(0, 0, 0),
				new Vector3(0, 90, 0),
				new Vector3(0, 180, 0),
				new Vector3(0, 270, 0),
				new Vector3(180, 0, 180),
				new Vector3(180, 90, 180),
				new Vector3(180, 180, 180),
				new Vector3(180, 270, 180)
			},
			new List<Vector3>(){
				new Vector3(0, 0, 90),
				new Vector3(0, 180, 270),
				new Vector3(90, 0, 90),
				new Vector3(90, 90, 180),
				new Vector3(90, 180, 270),
				new Vector3(90, 270, 0),
				new Vector3(180, 0, 90),
				new Vector3(180, 180, 270),
				new Vector3(270, 0, 90),
				new Vector3(270, 90, 0),
				new Vector3(270, 180, 270),
				new Vector3(270, 270, 180)
			},
			new List<Vector3>(){
				new Vector3(0, 0, 180),
				new Vector3(0, 90, 180),
				new Vector3(0, 180, 180),
				new Vector3(0, 270, 180),
				new Vector3(180, 0, 0),
				new Vector3(180, 90, 0),
				new Vector3(180, 180, 0),
				new Vector3(180, 270, 0)
			},
			new List<Vector3>(){
				new Vector3(0, 0, 270),
				new Vector3(0, 180, 90),
				new Vector3(90, 0, 270),
				new Vector3(90, 90, 0),
				new Vector3(90, 180, 90),
				new Vector3(90, 270, 180),
				new Vector3(180, 0, 270),
				new Vector3(180, 180, 90),
				new Vector3(270, 0, 270),
				new Vector3(270, 90, 180),
				new Vector3(270, 180, 90),
				new Vector3(270, 270, 0)
			},
			new List<Vector3>(){
				new Vector3(0, 90, 90),
				new Vector3(0, 270, 270),
				new Vector3(90, 0, 0),
				new Vector3(90, 90, 90),
				new Vector3(90, 180, 180),
				new Vector3(90, 270, 270),
				new Vector3(180, 90, 90),
				new Vector3(180, 270, 270),
				new Vector3(270, 0, 180),
				new Vector3(270, 90, 90),
				new Vector3(270, 180, 0),
				new Vector3(270, 270, 270)
			},
			new List<Vector3>(){
				new Vector3(0, 90, 270),
				new Vector3(0, 270, 90),
				new Vector3(90, 0, 180),
				new Vector3(90, 90, 270),
				new Vector3(90, 180, 0),
				new Vector3(90, 270, 90),
				new Vector3(180, 90, 270),
				new Vector3(180, 270, 90),
				new Vector3(270, 0, 0),
				new Vector3(270, 90, 270),
				new Vector3(270, 180, 180),
				new Vector3(270, 270, 90)
			}
		}},
		{"Object01", new List<List<Vector3>>(){
			new List<Vector3>(){
				// Object01's groups. These are used only when the rotate target carries this name.
				new Vector3(0, 0, 0),
				new Vector3(0, 180, 90),
				new Vector3(180, 0, 270),
				new Vector3(180, 180, 180)
			},
			new List<Vector3>(){
				new Vector3(0, 0, 90),
				new Vector3(0, 180, 0),
				new Vector3(180, 0, 180),
				new Vector3(180, 180, 270)
			},
			new List<Vector3>(){
				new Vector3(0, 0, 180),
				new Vector3(0, 180, 270),
				new Vector3(180, 0, 90),
				new Vector3(180, 180, 0)
			},
			new List<Vector3>(){
				new Vector3(0, 0, 270),
				new Vector3(0, 180, 180),
				new Vector3(180, 0, 0),
				new Vector3(180, 180, 90)
			},
			new List<Vector3>(){
				new Vector3(0, 90, 0),
				new Vector3(0, 90, 90),
				new Vector3(0, 270, 0),
				new Vector3(0, 270, 90),
				new Vector3(180, 90, 180),
				new Vector3(180, 90, 270),
				new Vector3(180, 270, 180),
				new Vector3(180, 270, 270)
			},
			new List<Vector3>(){
				new Vector3(0, 90, 180),
				new Vector3(0, 90, 270),
				new Vector3(0, 270, 180),
				new Vector3(0, 270, 270),
				new Vector3(180, 90, 0),
				new Vector3(180, 90, 90),
				new Vector3(180, 270, 0),
				new Vector3(180, 270, 90)
			},
			new List<Vector3>(){
				new Vector3(90, 0, 0),
				new Vector3(90, 0, 270),
				new Vector3(90, 90, 0),
				new Vector3(90, 90, 90),
				new Vector3(90, 180, 90),
				new Vector3(90, 180, 180),
				new Vector3(90, 270, 180),
				new Vector3(90, 270, 270),
				new Vector3(270, 0, 0),
				new Vector3(270, 0, 270),
				new Vector3(270, 90, 180),
				new Vector3(270, 90, 270),
				new Vector3(270, 180, 90),
				new Vector3(270, 180, 180),
				new Vector3(270, 270, 0),
				new Vector3(270, 270, 90)
			},
			new List<Vector3>(){
				new Vector3(90, 0, 90),
				new Vector3(90, 0, 180),
				new Vector3(90, 90, 180),
				new Vector3(90, 90, 270),
				new Vector3(90, 180, 0),
				new Vector3(90, 180, 270),
				new Vector3(90, 270, 0),
				new Vector3(90, 270, 90),
				new Vector3(270, 0, 90),
				new Vector3(270, 0, 180),
				new Vector3(270, 90, 0),
				new Vector3(270, 90, 90),
				new Vector3(270, 180, 0),
				new Vector3(270, 180, 270),
				new Vector3(270, 270, 180),
				new Vector3(270, 270, 270)
			}
		}},
		{"Object02", new List<List<Vector3>>(){
			new List<Vector3>(){
				// Object02 has four groups of sixteen triples.
				new Vector3(0, 0, 0),
				new Vector3(0, 180, 90),
				new Vector3(180, 0, 270),
				new Vector3(180, 180, 180),
				new Vector3(180, 270, 270),
				new Vector3(270, 270, 0),
				new Vector3(270, 270, 90),
				new Vector3(0, 90, 0),
				new Vector3(0, 90, 90),
				new Vector3(180, 270, 180),
				new Vector3(270, 0, 0),
				new Vector3(270, 0, 270),
				new Vector3(270, 90, 180),
				new Vector3(270, 90, 270),
				new Vector3(270, 180, 90),
				new Vector3(270, 180, 180)
			},
			new List<Vector3>(){
				new Vector3(0, 0, 90),
				new Vector3(0, 180, 0),
				new Vector3(0, 270, 0),
				new Vector3(0, 270, 90),
				new Vector3(180, 0, 180),
				new Vector3(180, 90, 180),
				new Vector3(180, 90, 270),
				new Vector3(180, 180, 270),
				new Vector3(270, 0, 90),
				new Vector3(270, 0, 180),
				new Vector3(270, 90, 0),
				new Vector3(270, 90, 90),
				new Vector3(270, 180, 0),
				new Vector3(270, 180, 270),
				new Vector3(270, 270, 180),
				new Vector3(270, 270, 270)
			},
			new List<Vector3>(){
				new Vector3(0, 0, 180),
				new Vector3(0, 180, 270),
				new Vector3(0, 270, 180),
				new Vector3(0, 270, 270),
				new Vector3(90, 0, 90),
				new Vector3(90, 0, 180),
				new Vector3(90, 90, 180),
				new Vector3(90, 90, 270),
				new Vector3(90, 180, 0),
				new Vector3(90, 180, 270),
				new Vector3(90, 270, 0),
				new Vector3(90, 270, 90),
				new Vector3(180, 0, 90),
				new Vector3(180, 90, 0),
				new Vector3(180, 90, 90),
				new Vector3(180, 180, 0)
			},
			new List<Vector3>(){
				new Vector3(0, 0, 270),
				new Vector3(0, 90, 180),
				new Vector3(0, 90, 270),
				new Vector3(0, 180, 180),
				new Vector3(90, 0, 0),
				new Vector3(90, 0, 270),
				new Vector3(90, 90, 0),
				new Vector3(90, 90, 90),
				new Vector3(90, 180, 90),
				new Vector3(90, 180, 180),
				new Vector3(90, 270, 180),
				new Vector3(90, 270, 270),
				new Vector3(180, 0, 0),
				new Vector3(180, 180, 90),
				new Vector3(180, 270, 0),
				new Vector3(180, 270, 90)
			}
		}}
	};
		
	/// <summary>
	/// The fixed 260 slots mean IsStageClear becomes true only after 260 targets have been counted.
	/// </summary>
	public void Awake()
	{
		m_gameControl = GetComponent< GameControl >();
		m_mapControl = GetComponent< MapControl >();
		m_gameNetHandle = GetComponent< GameNetHandle >();
		m_clearRotation = new Vector3[ 260 ];
	}
	
	public void SetRotateTarget( GameObject target )
	{
		m_rotateTarget = target;
	}
	
    /// <summary>
    /// The match test reads the goal at the current m_count, so it must run before the increment.
    /// Both outcomes advance to the next goal. A clear while MapControl.TargetIndex is 12 also ends
    /// the game as cleared.
    /// </summary>
    public void Check()
    {
        if (NearEnoughtToClear())
        {
            m_count++;
            m_gameControl.TargetClear();

            if (m_mapControl.TargetIndex == 12)
            {
                m_gameControl.isGameClear = true;
            }
        }
        else
        {
            m_count++;
            m_gameControl.TargetFailed();
        }
    }

	public void ForceTargetClear()
	{
		m_count++;
		m_gameControl.TargetClear();
	}

	/// <summary>
	/// True once m_count reaches the array length.
	/// </summary>
	public bool IsStageClear()
	{
		return m_clearRotation.Length == m_count;
	}

	/// <summary>
	/// Returns zero angles once all goals are used, so reading past the end never indexes out of
	/// range.
	/// </summary>
	public Vector3 GetClearRotation()
	{
		if (IsStageClear()) {
			return new Vector3(0.0f, 0.0f, 0.0f);
		}
		return m_clearRotation[m_count];

	}
	
	/// <summary>
	/// Sets the current goal to the previous one turned 90° more about y, for example (0,90,0) to
	/// (0,180,0). It needs m_count of at least 1.
	/// </summary>
	public void SetFeverRotation()
	{
		m_clearRotation[m_count] = m_clearRotation[m_count - 1] + new Vector3( 0f, 90f, 0f );
	}
        
	/// <summary>
	/// Each entry of g_param picks a group of Object00 and stores that group's first triple as the
	/// goal for the slot of the same position. For example, 2 gives (0,0,180). Indices outside 0–5
	/// leave their slot unchanged, and entries beyond 260 are ignored.
	/// </summary>
	[RPC]
	public void Reset( int[] g_param )
	{
		if (g_param == null)
			return;
		List<List<Vector3>> dic = m_simpleClearRotations[m_simpleCubeNames[0]];
		for (int i = 0, max = Mathf.Min(g_param.Length, m_clearRotation.Length); i < max; i++)
		{
			int rotationIndex = g_param[i];
			if (rotationIndex < 0 || rotationIndex >= dic.Count)
				continue;
			m_clearRotation[i] = dic[rotationIndex][0];
		}
	}
	
	/// <summary>
	/// For a named shape, both flags reset for each group. A match therefore needs one group to
	/// hold a triple near the goal and a triple near the current rotation, with both triples turned
	/// by the map's start rotation. For an unknown shape, the current rotation is compared directly
	/// with the goal, without the start rotation.
	/// </summary>
	private bool NearEnoughtToClear()
	{
		int index = Array.IndexOf(m_simpleCubeNames, m_rotateTarget.name.Replace("(Clone)", string.Empty));
		if (index >= 0){
			foreach(List<Vector3> selectedRotations in m_simpleClearRotations[m_simpleCubeNames[index]]) {
				bool clearRotationNear = false;
				bool targetRotationNear = false;
				foreach(Vector3 euler in selectedRotations) {
					if (Quaternion.Angle(m_mapControl.StartRotation() * Quaternion.Euler(euler), Quaternion.Euler(GetClearRotation())) < ClearEase)
						clearRotationNear = true;
					if (Quaternion.Angle(m_mapControl.StartRotation() * Quaternion.Euler(euler), m_rotateTarget.transform.rotation) < ClearEase)
						targetRotationNear = true;
					if (clearRotationNear && targetRotationNear)
						return true;
				} // end foreach
			}
			
			return false;
			
		} else {
			
			return Quaternion.Angle(m_rotateTarget.transform.rotation, Quaternion.Euler(GetClearRotation())) < ClearEase;
			
		}
	}
	
	/// <summary>
	/// Searches for the group that contains g_target exactly and returns its triple closest to
	/// g_from. If no group or no known shape matches, g_target comes back unchanged.
	/// </summary>
	public Vector3 FindNearestTargetRotation(Vector3 g_from, Vector3 g_target)
	{
		int index = Array.IndexOf(m_simpleCubeNames, m_rotateTarget.name.Replace("(Clone)", string.Empty));
		if (index >= 0){
			foreach(List<Vector3> selectedRotations in m_simpleClearRotations[m_simpleCubeNames[index]]) {
				
				if (selectedRotations.Contains(g_target)) {
					return FindNearestTargetRotationInList(g_from, selectedRotations);
				}
				
			}
			
			return g_target;
			
		} else {
			
			return g_target;
			
		}
	}
	
	/// <summary>
	/// Linear scan. On a tie, the earlier entry in the list wins.
	/// </summary>
	private Vector3 FindNearestTargetRotationInList(Vector3 g_from, List<Vector3> g_list)
	{
		Vector3 nearestRotation = g_list[0];
		float nearestDistance = DistanceBetween2Rotation(g_from, g_list[0]);
		for (int i = 1, max = g_list.Count; i < max; i++) {
			float distance = DistanceBetween2Rotation(g_from, g_list[i]);
			if (distance < nearestDistance) {
				nearestRotation = g_list[i];
				nearestDistance = distance;
			}
		}
		return nearestRotation;
	}
	
	/// <summary>
	/// Adds the absolute per-axis differences in degrees, but any single difference over 200 counts
	/// as 90. From (0,0,0), both (270,0,0) and (90,0,0) score 90.
	/// </summary>
	private float DistanceBetween2Rotation(Vector3 g_from, Vector3 g_to)
	{
		float distance = 0.0f;
		float tmp;
		tmp = Mathf.Abs(g_from.x - g_to.x);
		tmp = tmp > 200 ? 90 : tmp; // すごく時間が掛かる回転は避ける
		distance += tmp;
		tmp = Mathf.Abs(g_from.y - g_to.y);
		tmp = tmp > 200 ? 90 : tmp; // すごく時間が掛かる回転は避ける
		distance += tmp;
		tmp = Mathf.Abs(g_from.z - g_to.z);
		tmp = tmp > 200 ? 90 : tmp; // すごく時間が掛かる回転は避ける
		distance += tmp;
		return distance;
	}
	
	private Vector3 GetDiffRotation()
	{
		return m_rotateTarget.transform.eulerAngles - GetClearRotation();
	}
	
	/// <summary>
	/// Like Check, a skip consumes the current goal.
	/// </summary>
	public void TargetSkip()
	{
		m_count++;
		m_gameControl.TargetSkip();
	}

	public delegate IEnumerator IEAction();

}
}

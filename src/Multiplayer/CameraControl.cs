/*
 * Moves the camera forward every frame and keeps a target object at a fixed offset in front of it,
 * turned by the map's start rotation. Speed is a base speed (normal, high or fever from
 * GameControl) plus an accumulated bonus. The Set*Speed methods switch the base speed and cancel
 * any running slowdown. SlowDownAndBackToNorm drops the speed to a fraction, and an iTween value
 * tween eases both parts back up. MoveTo and MoveToForHome are timed coroutines that move position
 * linearly and ease rotation cubically, for the home, GUI and initial views.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Multiplayer
{
public class CameraControl : MonoBehaviour
{
	public GameObject			m_speedUpEffectGO;
	/// <summary>
	/// Must be assigned through Target before MoveFor starts, because MoveFor repositions it every
	/// frame.
	/// </summary>
	private	GameObject			m_targetGO;

	public Text                 debugSpeedLabel;

	public readonly Vector3		initPosition = new Vector3(-460f, -100f, -500f);
	public readonly Vector3		initRotation = new Vector3(30f, 50f, 0f);
	public readonly Vector3		guiRotation = new Vector3(-150f, 50f, 0f);
	/// <summary>
	/// Offset of the target from the camera, rotated by MapControl.StartRotation() before it is
	/// added.
	/// </summary>
	private readonly Vector3	targetPosition = new Vector3(0f, -1.3f, 55f);
	
	private float				m_homeY;
	public 	float				rotateTimeToPictures = 2f;
	private	float				m_mapSpeed;
	/// <summary>
	/// The effective forward speed is always m_moveSpeed + m_moveAddSpeed. The first part is the
	/// base speed and the second is the bonus from IncleaseSpeed.
	/// </summary>
	private	float				m_moveSpeed;
	private float				m_moveAddSpeed;
	
	[HideInInspector]
	private	bool				m_isStopItem = false;
	private bool				m_isSlowDown = false;
	public  float				slowDownRatio = 0.2f;
	public  float				slowDownPeriod = 2.2f;
	/// <summary>
	/// Bonus speed to return to when a slowdown ends or is cancelled. It is captured as 4 less than
	/// the current bonus, floored at 0.
	/// </summary>
	private float				m_slowDownOldAddedSpeed;
	
	private MapControl			m_mapControl;
	private GameControl			m_gameControl;
	private ScoreControl		m_scoreControl;
	private ComboControl		m_comboControl;
	
	public void Awake()
	{
		m_scoreControl = GetComponent< ScoreControl >();
		m_comboControl = GetComponent< ComboControl >();
		m_gameControl = GetComponent< GameControl >();
		m_mapControl = GetComponent< MapControl >();
		m_moveSpeed = m_gameControl.NORMAL_SPEED;
        m_moveAddSpeed = 0;
		m_isStopItem = false;
		m_isSlowDown = false;
	}
	
	/// <summary>
	/// Loops forever, so the caller has to stop it. Each frame the distance is forPosition scaled
	/// by deltaTime and the summed speed.
	/// </summary>
	public IEnumerator MoveFor( Vector3 forPosition )
	{
		while( true )
		{
            debugSpeedLabel.text = (m_moveSpeed + m_moveAddSpeed).ToString("F2");
			// With the stop item active, the camera and target freeze only while the base speed is
			// at or below normal. High and fever speeds keep moving.
			if(!( m_isStopItem && m_moveSpeed <= m_gameControl.NORMAL_SPEED ))
			{
				transform.position += forPosition * Time.deltaTime * ( m_moveSpeed + m_moveAddSpeed );
				m_targetGO.transform.position = transform.position + m_mapControl.StartRotation() * targetPosition;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Position moves linearly. Rotation uses t cubed, so at half the time it has covered only
	/// 0.125 of the turn and catches up near the end.
	/// </summary>
	public IEnumerator MoveTo( Vector3 endPosition, Quaternion endRotation, float time )
	{
        endPosition += new Vector3(0, -1, -50); // temporary. otherwise it is shrinked at first frame
        endRotation = Quaternion.Euler(endRotation.eulerAngles + new Vector3(-0.2f, 0, 0)); // temporary. otherwise direction is upper left at first frame
		float startTime = Time.time;
		Vector3 startPosition = this.transform.position;
		Quaternion startRotation = this.transform.rotation;
		while( Time.time - startTime < time )
		{
			transform.position = Vector3.Lerp( startPosition, endPosition, ( Time.time - startTime ) / time);
			transform.rotation = Quaternion.Lerp( startRotation, endRotation, Mathf.Pow( ( Time.time - startTime ) / time, 3f ) );
			yield return null;
		}
		// Snaps to the exact end, because the last frame usually stops short of t = 1.
		transform.position = endPosition;
		transform.rotation = endRotation;
	}
	
	public IEnumerator MoveToHome( float time )
	{
		yield return StartCoroutine( MoveToForHome( new Vector3( initPosition.x, initPosition.y, initPosition.z ), Quaternion.Euler( initRotation ), time ) );
	}

	/// <summary>
	/// Same interpolation as MoveTo, but without the position and angle offsets, so the camera
	/// lands exactly on the given pose.
	/// </summary>
	public IEnumerator MoveToForHome( Vector3 endPosition, Quaternion endRotation, float time )
	{
		float startTime = Time.time;
		Vector3 startPosition = this.transform.position;
		Quaternion startRotation = this.transform.rotation;
		while( Time.time - startTime < time )
		{
			transform.position = Vector3.Lerp( startPosition, endPosition, ( Time.time - startTime ) / time);
			transform.rotation = Quaternion.Lerp( startRotation, endRotation, Mathf.Pow( ( Time.time - startTime ) / time, 3f ) );
			yield return null;
		}
		transform.position = endPosition;
		transform.rotation = endRotation;
	}
	
	public float	HomeY
	{
		set{ m_homeY = value; }
	}
	
	public GameObject Target
	{
		set{ m_targetGO = value; }
	}
	
	public bool		isStopItem
	{
		get{ return m_isStopItem;      }
		set{ m_isStopItem = value;     }
	}
	
	/// <summary>
	/// Takes x and z from initPosition and y from the value last given to HomeY (0 if never set).
	/// </summary>
	public Vector3 GetHomePosition()
	{
		return new Vector3( initPosition.x, m_homeY, initPosition.z );
	}
	
	/// <summary>
	/// A running slowdown is cancelled first: the saved bonus is restored and the tween is stopped.
	/// Otherwise its update callback would keep overwriting the new base speed.
	/// </summary>
	public void SetHighSpeed()
	{
		if( m_isSlowDown )
		{
			m_isSlowDown = false;
			m_moveAddSpeed = m_slowDownOldAddedSpeed;
			iTween.StopByName( this.gameObject, "itweenSlowDownAndBackToNorm" );
		}
		m_speedUpEffectGO.SetActive( true );
		m_moveSpeed = m_gameControl.HIGH_SPEED;
	}
	
	public void SetFeverSpeed()
	{
		if( m_isSlowDown )
		{
			m_isSlowDown = false;
			m_moveAddSpeed = m_slowDownOldAddedSpeed;
			iTween.StopByName( this.gameObject, "itweenSlowDownAndBackToNorm" );
		}
		m_speedUpEffectGO.SetActive( true );
		m_moveSpeed = m_gameControl.FEVER_SPEED;
	}
	
	public void SetNormalSpeed()
	{
		if( m_isSlowDown )
		{
			m_isSlowDown = false;
			m_moveAddSpeed = m_slowDownOldAddedSpeed;
			iTween.StopByName( this.gameObject, "itweenSlowDownAndBackToNorm" );
		}
		m_speedUpEffectGO.SetActive( false );
		m_moveSpeed = m_gameControl.NORMAL_SPEED;
	}
	
	/// <summary>
	/// Example: with slowDownRatio 0.2 and a bonus of 10, the base speed drops to 0.2 ×
	/// NORMAL_SPEED and the saved bonus becomes 6. A bonus of 3 saves 0. The bonus itself keeps its
	/// old value until the first tween update scales it.
	/// </summary>
	public void SlowDownAndBackToNorm()
	{
		m_speedUpEffectGO.SetActive( false );
		m_isSlowDown = true;
		m_moveSpeed = m_gameControl.NORMAL_SPEED * slowDownRatio;
		m_slowDownOldAddedSpeed = m_moveAddSpeed - 4.0f < 0 ? 0 : m_moveAddSpeed - 4.0f;
		
		// The tween runs from slowDownRatio to 1 over slowDownPeriod seconds. easeInCubic keeps
		// the speed low for most of the period and recovers late. The name lets the Set*Speed
		// methods stop it.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"name", "itweenSlowDownAndBackToNorm",
			"from", slowDownRatio,
			"to", 1.0f,
			"time", slowDownPeriod,
			"easetype", iTween.EaseType.easeInCubic,

			"onupdatetarget", this.gameObject,
			"onupdate", "SlowDownAndBackToNormUpdate",

			"oncompletetarget", this.gameObject,
			"oncomplete", "SlowDownAndBackToNormComplete"
		));
	}
	
	/// <summary>
	/// g_value scales both parts together. At g_value 0.6, NORMAL_SPEED 10 and a saved bonus of 6,
	/// the speeds are 6 and 3.6.
	/// </summary>
	private void SlowDownAndBackToNormUpdate(float g_value)
	{
		m_moveSpeed = g_value * m_gameControl.NORMAL_SPEED;
        m_moveAddSpeed = g_value * m_slowDownOldAddedSpeed;
	}
	
	/// <summary>
	/// Sets the end values exactly, because the last tween update may not land on 1.
	/// </summary>
	private void SlowDownAndBackToNormComplete()
	{
		m_isSlowDown = false;
		m_moveSpeed = m_gameControl.NORMAL_SPEED;
		m_moveAddSpeed = m_slowDownOldAddedSpeed;
	}

    /// <summary>
    /// Clears the bonus and hides the speed-up effect, but does not stop a running slowdown tween.
    /// </summary>
    public void InitSpeed()
    {
		m_speedUpEffectGO.SetActive( false );
		m_moveSpeed = m_gameControl.NORMAL_SPEED;
		m_moveAddSpeed = 0;
    }

	/// <summary>
	/// Adds to the bonus without a cap. InitSpeed is the only place it goes back to 0.
	/// </summary>
	public void IncleaseSpeed( float add )
	{
		m_moveAddSpeed += add;
	}
	
	/// <summary>
	/// MoveTo applies its own position offset, so the camera also moves by (0, -1, -50) while it
	/// turns.
	/// </summary>
	public void RotateToGUI()
	{
		StartCoroutine( MoveTo( transform.position, Quaternion.Euler( guiRotation ), rotateTimeToPictures ) );
	}
	
	public void RotateToInit()
	{
		StartCoroutine( MoveTo( transform.position, Quaternion.Euler( initRotation ), rotateTimeToPictures ) );
	}
	
}
}

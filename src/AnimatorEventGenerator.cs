using UnityEngine;

/// <summary>
/// Class used to keep reference to the layer number and the information about all animations in that layer
/// This class is needed as we will send this information to the message receiver
/// </summary>
public class AnimationEventInfo
{
	public AnimationEventInfo(int layer, AnimatorStateInfo nextStateInfo, AnimatorStateInfo currentStateInfo)
	{
		m_layer = layer;
		m_nextStateInfo = nextStateInfo;
		m_currentStateInfo = currentStateInfo;
	}
	
	public int Layer { get { return m_layer; } }
	public AnimatorStateInfo NextStateInfo { get { return m_nextStateInfo; } }
	public AnimatorStateInfo CurrentStateInfo { get { return m_currentStateInfo; } }
	
	private int m_layer;
	private AnimatorStateInfo m_nextStateInfo;
	private AnimatorStateInfo m_currentStateInfo;
}

/// <summary>
/// Animation event generator to send messages when animator enters a transition state
/// This is necessary as Unity does not provide messaging for when animator is transitioning
/// </summary>
public class AnimatorEventGenerator : MonoBehaviour 
{
	[SerializeField]
	private Animator m_animatorToMonitor;
	
	[SerializeField]
	private GameObject m_messageReceiver;
	
	private bool[] m_transitionMessageSent;
	private int m_numLayers;
	
	void Start()
	{
		// The layer count is read once, so layers added later are not watched.
		m_numLayers = m_animatorToMonitor.layerCount;
		m_transitionMessageSent = new bool[m_numLayers];
		
		for(int i = 0; i < m_numLayers; ++i)
		{
			m_transitionMessageSent[i] = false;
		}
	}
	
	void Update()
	{
		// Animator is always animating
		// This provides the info on if the animation is playing, current state and time it has been playing
		
		// Check all layers for this animator
		for(int i = 0; i < m_numLayers; ++i)
		{
			AnimatorStateInfo currentStateInfo = m_animatorToMonitor.GetCurrentAnimatorStateInfo(i);
			AnimatorStateInfo nextStateInfo = m_animatorToMonitor.GetNextAnimatorStateInfo(i);
			
			if(m_animatorToMonitor.IsInTransition(i))
			{
				// Send the message if not already sent
				if(!m_transitionMessageSent[i])
				{
					// Generate the info struct to send with the message
					AnimationEventInfo eventInfo = new AnimationEventInfo(i, nextStateInfo, currentStateInfo);
					
					// Send the message
					m_messageReceiver.SendMessage("OnBeginAnimationTransition", eventInfo, SendMessageOptions.DontRequireReceiver);
					
					// Store that the message has been sent
					m_transitionMessageSent[i] = true;
				}
			}
			else
			{
				// If this layer was in transition, send the end animation transition message
				if(m_transitionMessageSent[i])
				{
					AnimationEventInfo eventInfo = new AnimationEventInfo(i, nextStateInfo, currentStateInfo);
					m_messageReceiver.SendMessage("OnEndAnimationTransition", eventInfo, SendMessageOptions.DontRequireReceiver);
				}
				
				// Reset the message state to allow future transition messages
				m_transitionMessageSent[i] = false;
			}
		}
	}
}

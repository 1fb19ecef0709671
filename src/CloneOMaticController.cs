/*
 * Drives a spawner made of an animator, a light effect and spawn particles. Activate turns the
 * light on and plays a sound once until Deactivate is called. Deploy sets the animator's Deploy
 * bool, starts the particles and plays a spawn sound. Update marks DoorsOpen once the base layer's
 * Deploy state finishes a full play, and Close clears both the bool and DoorsOpen.
 */
using UnityEngine;

public class CloneOMaticController : MonoBehaviour
{
	public GameObject m_spawnEffectRoot;
	public GameObject m_lightEffectRoot;
	
	public bool DoorsOpen
	{
		get { return m_doorsOpen; }
	}
	
	private int ANIMATOR_STATE_DEPLOY = Animator.StringToHash("Base Layer.Deploy");
	
	void Awake()
	{
		m_animator = GetComponent<Animator>();
		m_particleSystems = m_spawnEffectRoot.GetComponentsInChildren<ParticleSystem>();
		StopParticles();
		Deactivate();
	}
	
	void Update()
	{
		AnimatorStateInfo animatorState = m_animator.GetCurrentAnimatorStateInfo(0);
		bool stateIsDeploy = (animatorState.nameHash == ANIMATOR_STATE_DEPLOY);
		// normalizedTime reaches 1.0 at the end of the state's first play, and the flag then stays
		// set until Close.
		if(stateIsDeploy && (animatorState.normalizedTime >= 1.0f))
		{
			m_doorsOpen = true;
		}
	}
	
	public void Activate()
	{
		if(m_activated)
			return;
		
		m_lightEffectRoot.SetActive(true);
		((Component)GameManager.Instance.AudioManager).GetComponent<AudioManager>().Play("COM", "Activate", gameObject.transform.position);
		m_activated = true;
	}
	
	public void Deactivate()
	{
		m_lightEffectRoot.SetActive(false);
		m_activated = false;
	}
	
	public void Deploy()
	{
		m_animator.SetBool("Deploy", true);
		PlayParticles();
		((Component)GameManager.Instance.AudioManager).GetComponent<AudioManager>().Play("COM", "Spawn", gameObject.transform.position);
	}
	
	public void Close()
	{
		m_animator.SetBool("Deploy", false);
		m_doorsOpen = false;
	}
	
	public void PlayParticles()
	{
		foreach(ParticleSystem ps in m_particleSystems)
		{
			ps.Play();
			ps.enableEmission = true;
		}
	}
	
	public void StopParticles()
	{
		foreach(ParticleSystem ps in m_particleSystems)
		{
			ps.Stop();
			ps.enableEmission = false;
		}
	}
	
	private Animator m_animator;
	private ParticleSystem[] m_particleSystems;
	private bool m_doorsOpen;
	private bool m_activated;
}

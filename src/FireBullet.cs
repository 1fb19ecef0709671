using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While firing is enabled, fires a bullet at the target every m_fireInterval seconds. A bullet
/// flies straight toward where the target was when it left; the Attack zone on the bullet prefab
/// hurts what it hits, and a bullet that hit or outlived m_bulletLifeTime is gone.
/// </summary>
public class FireBullet : MonoBehaviour
{
	/// <summary>
	/// The bullet: a trigger collider with an Attack zone.
	/// </summary>
	public GameObject m_bulletPrefab;
	public float m_fireInterval = 1.0f;
	public float m_bulletSpeed = 10.0f;
	public float m_bulletLifeTime = 3.0f;

	private class Bullet
	{
		public Transform m_transform;
		public Vector3 m_velocity;
		public float m_age;
	}

	private List<Bullet> m_bullets = new List<Bullet>();
	private Transform m_target;
	private bool m_firingEnabled;
	/// <summary>
	/// Time left until the next shot; it runs only while firing is enabled, so the first shot
	/// leaves at once.
	/// </summary>
	private float m_fireTimer;

	public bool FiringEnabled
	{
		set { m_firingEnabled = value; }
	}

	public void SetTarget(Transform target)
	{
		m_target = target;
	}

	void Update()
	{
		if (m_firingEnabled)
		{
			m_fireTimer -= Time.deltaTime;
			if (m_fireTimer <= 0.0f)
			{
				m_fireTimer = m_fireInterval;
				Fire();
			}
		}

		for (int i = m_bullets.Count - 1; i >= 0; --i)
		{
			Bullet bullet = m_bullets[i];
			bullet.m_age += Time.deltaTime;
			if (bullet.m_transform == null || bullet.m_age > m_bulletLifeTime)
			{
				if (bullet.m_transform != null)
				{
					Destroy(bullet.m_transform.gameObject);
				}
				m_bullets.RemoveAt(i);
			}
			else
			{
				bullet.m_transform.position += bullet.m_velocity * Time.deltaTime;
			}
		}
	}

	void Fire()
	{
		Vector3 direction = (m_target.position - transform.position).normalized;
		GameObject shot = Instantiate(m_bulletPrefab, transform.position, Quaternion.LookRotation(direction)) as GameObject;

		// The bullet's attack tells this object of its hit, so the bullet can go.
		Attack attack = shot.GetComponent<Attack>();
		attack.m_objectToMessage = gameObject;
		attack.EnableAttack(true);

		m_bullets.Add(new Bullet { m_transform = shot.transform, m_velocity = direction * m_bulletSpeed });
	}

	void OnAttackHit(Attack attack)
	{
		Destroy(attack.gameObject);
	}
}

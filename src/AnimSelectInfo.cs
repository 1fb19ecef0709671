/*
 * Inspector pairing of an animation clip with an integer selection weight.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimSelectInfo
{
	public AnimationClip m_animClip;
	public int m_weight = 1;
}

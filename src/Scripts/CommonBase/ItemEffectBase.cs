/*
 * Base component with empty virtual BeginEffect and EndEffect hooks and two public callback fields
 * for subclasses to use.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ItemEffectBase : MonoBehaviour 
{

	public Action OnBeginEffect;
	public Action OnEndEffect;

	public virtual void BeginEffect()
	{
	}
	
	public virtual void EndEffect()
	{
	}

}

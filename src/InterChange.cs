/*
 * Holds indices of branch routes that start at one main waypoint.
 */
using UnityEngine;
using System.Collections;

public class InterChange
{
	public ArrayList	m_InterChangePathIndexList = new ArrayList();
}

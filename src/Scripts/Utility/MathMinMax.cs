/*
 * Holds a float range as a pair of minimum and maximum values.
 */
using UnityEngine;


public class MinMax
{
    public MinMax() { }
	public float m_rMin;
	public float m_rMax;
}

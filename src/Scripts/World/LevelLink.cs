/*
 * Serializable entry linking one level to the levels before and after it, stored in
 * AreaDescriptor.m_LevelOrders.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LevelLinks
{
	public LevelDescriptor 		 	m_LevelInfo;
	public List<LevelDescriptor> 	m_PreviousLevels;
	public List<LevelDescriptor> 	m_NextLevels;
}

/*
 * Lazily created singleton holding the active boomerang type and object, plus static per-level
 * boomerang data and split piece name lists.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BoomerangType

{
	public enum BoomType{NORMAL,SPLIT,EXPLODE}

	private static BoomerangType boomerangTypeInstance;
	public BoomerangType.BoomType currentType;
	public GameObject currentBoomerang;
	public static int boomerangCount = 5;
	public static List<int> levelBoomerangs = new List<int>();

	public static Stack<int> levelBoomerangsStack = new Stack<int>();

	public static string[] splitBoomsOne = new string[3]{"BoomerangS1","BoomerangS2","BoomerangS3"};
	public static string[] splitBoomsTwo = new string[1]{"BoomerangS3"};

	public static BoomerangType GetInstance
	{
		get
		{
			// Created on first access and kept for the rest of the run as a plain static object,
			// unaffected by scene changes.
			if(boomerangTypeInstance == null)
			{
				boomerangTypeInstance = new BoomerangType();
			}
			
			return boomerangTypeInstance;
		}
	}
}

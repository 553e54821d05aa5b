/*
 * Holds one chart note's data; BeatHold.Clone reads its position, timing, hold length and scan
 * direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Note {

	public NoteType type;
	public int id;
	public Vector2 position;
	public float time;
	public float activeTime;
	public float holdTime;
	public int next;
	public List<Vector4> track;
	public ScanDir dir;
}

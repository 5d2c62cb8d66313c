/*
 * Holds one video's data as a ScriptableObject: original and working paths, name, time text,
 * thumbnail sprite, path and size, DRM flag, file size and counters.
 */
using UnityEngine;

public class MP4FileData : ScriptableObject{
	public string mp4FilesPathOrg;
	public string mp4FilesPath;
	public string mp4FilesName;
	public string mp4FilesTime;
	public Sprite mp4FileThumb;
	public Vector3 mp4ThumbSize;
	public string ThumbPath;
	public int isDRM;
	public long fileSize;
	
	public string op1;
	public string op2;
	public int vv_idx;
	public int vf_idx;
	public int vf_cnt;
}

/// <summary>
/// Plain mutable record for one video: id, title, file and thumbnail paths, duration, protection
/// flag, size and three index values.
/// </summary>
public class VideoInfoDto{

	public VideoInfoDto(){}
	public long Id{ get; set; }
	public string Title{ get; set; }
	public string Path{ get; set; }
	public int Duration{ get; set; }
	public string ThumbPath{ get; set; }
	public int isDRM{set;get;}
	public long fileSize{get;set;}

	public int vv_idx{ get; set; }
	public int vf_idx{ get; set; }
	public int vf_cnt{ get; set; }
}

/// <summary>
/// 书中的一页：页码和对应的识别图
/// </summary>
public class Page {

	public string page_index;			// 页码
	public string mark_id;				// 识别图ID

	public void initWithData (string pageIndex, string markId) {
		page_index = pageIndex;
		mark_id = markId;
	}
}

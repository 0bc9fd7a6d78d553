/// <summary>
/// 书的模式
/// </summary>
public enum DreamBookModes {
	NormalBooksMode,			// 普通书模式
	CustomBooksMode,			// 自定义书模式
	FourDExperienceMode			// 4D体验模式
}

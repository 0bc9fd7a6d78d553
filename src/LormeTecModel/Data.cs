using System;
using System.Collections.Generic;

namespace LormeTecModel.Data {

	/// <summary>
	/// 普通模型的数据
	/// </summary>
	[Serializable]
	public class Data_Nml {

		public string modelName;							// 模型名称
		public List<Data_ModelState> modelStateDatas;		// 模型的各个状态
	}

	/// <summary>
	/// 模型一个状态的数据
	/// </summary>
	[Serializable]
	public class Data_ModelState {

		public List<string> wordTags;						// 标注的词条
	}
}

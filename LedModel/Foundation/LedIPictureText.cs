using System.Collections.Generic;
using System.Drawing;
using LedModel.Enum;

namespace LedModel.Foundation
{
	/// <summary>
	/// 图文/素材的接口
	/// </summary>
	public interface LedIPictureText
	{
		/// <summary>
		/// 名称
		/// </summary>
		string Name{get;set;}
		/// <summary>
		/// 文件名称
		/// </summary>
		string FileName{get;set;}
		/// <summary>
		/// 保存文件名称
		/// </summary>
		string SaveFileName{get;set;}
		/// <summary>
		/// 图文类型
		/// </summary>
		LedPictureTextType PictureTextType{get;set;}
		/// <summary>
		/// 位图列表
		/// </summary>
		IList<Bitmap> BmpList{get;set;}
	}
}

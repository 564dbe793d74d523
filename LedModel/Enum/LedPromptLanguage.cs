/*
 * Prompt languages with implicit values from SimplifiedChinese at 0 to Hindi at 22, in the
 * summary's order; inserting a member shifts every later value.
 */
namespace LedModel.Enum
{
	/// <summary>提示聚音语言
	/// <para>简体中文，繁体中文，英语，西班牙语，法语，印尼语，日语，葡萄牙语，</para>
	/// <para>俄语，泰语，土耳其语，阿拉伯语，希伯来语，朝鲜语，德语，越南语，
	/// 哈萨克，克罗地亚，波斯语，罗马尼亚，保加利亚，波兰，印地语</para></summary>
	public enum LedPromptLanguage
	{
		SimplifiedChinese,
		TraditionalChinese,
		English,
		Spanish,
		French,
		Indonesian,
		Japanese,
		Portuguese,
		Russian,
		Thai,
		Turkish,
		Arabic,
		Hebrew,
		Korean,
		German,
		Vietnamese,
		Kazakh,
		Croatian,
		Persian,
		Romanian,
		Bulgarian,
		Polish,
		Hindi
	}
}

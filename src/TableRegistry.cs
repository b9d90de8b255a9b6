using System.Collections;

namespace WFS
{
	/// <summary>
	/// wfsmain1.ResponseIcon が一度だけ作り、以後使い回す拡張子テーブルの保持先です。
	/// </summary>
	public class TableRegistry
	{
		public static Hashtable SecondTable;
	}
}

namespace SerialForm
{
	/// <summary>
	/// インストール先フォルダの選択ダイアログ（自作）です。OK、Cancel と InstallFlag は Form1 と同じです。
	/// </summary>
	public class Form2 : Form1
	{
		public Form2(string path)
		{
			this.label1.Text = "インストール先フォルダを確認してください。";
			this.textBox1.Text = path;
			this.Name = "Form2";
			this.Text = "WFS Setup - Install Folder";
		}
	}
}

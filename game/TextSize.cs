using UnityEngine;

/// <summary>
/// Measures a TextMesh's text, each character characterSize wide, and wraps it to a width.
/// </summary>
public class TextSize
{
	private TextMesh tm;

	public TextSize(TextMesh tm)
	{
		this.tm = tm;
	}

	/// <summary>
	/// The width of the widest line.
	/// </summary>
	public float width
	{
		get
		{
			float fWidest = 0;
			foreach(string sLine in tm.text.Split('\n'))
			{
				float fLine = GetWidth(sLine);
				if(fLine > fWidest)
				{
					fWidest = fLine;
				}
			}
			return fWidest;
		}
	}

	/// <summary>
	/// Breaks each line between words so that no line is wider than fWidth; a single word wider
	/// than that keeps a line of its own.
	/// </summary>
	public void FitToWidth(float fWidth)
	{
		string[] sLines = tm.text.Split('\n');
		for(int i = 0; i < sLines.Length; i++)
		{
			string sFitted = "";
			string sLine = "";
			foreach(string sWord in sLines[i].Split(' '))
			{
				if(sLine != "" && GetWidth(sLine + " " + sWord) > fWidth)
				{
					sFitted += sLine + "\n";
					sLine = sWord;
				}
				else
				{
					sLine = sLine == "" ? sWord : sLine + " " + sWord;
				}
			}
			sLines[i] = sFitted + sLine;
		}
		tm.text = string.Join("\n", sLines);
	}

	private float GetWidth(string sText)
	{
		return sText.Length * tm.characterSize;
	}
}

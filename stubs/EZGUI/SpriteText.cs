// Stand-in for EZ GUI's SpriteText: a text label with a colour and a character size; nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text;
	public Color color = Color.white;
	public float characterSize = 1f;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}
}

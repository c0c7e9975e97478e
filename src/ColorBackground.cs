/*
 * Editor attribute that carries a background line color, a color category and spacing and line
 * sizes; the constructor sets only the category, and the other public fields keep their defaults
 * unless set where the attribute is applied.
 */
using UnityEngine;

public class ColorBackground : PropertyAttribute {

	public enum ColorType {
		None,
		DebugOnly,
		ModelDependent,
		GUI,
		Susla
	};


	public enum MaterialColor {
		None,
		RED,
		PINK,
		PURPLE,
		DEEP_PURPLE,
		INDIGO,
		BLUE,
		LIGHT_BLUE,
		CYAN,
		TEAL,
		GREEN,
		LIGHT_GREEN,
		LIME,
		YELLOW,
		AMBER,
		ORANGE,
		DEEP_ORANGE,
		BROWN,
		GREY,
		BLUE_GREY
		
    };


	public Color lineColor = Color.red;

	public MaterialColor materialColor;
	public ColorType type;
	public float spaceHeight;
	public float lineHeight;
	public float lineWidth;

	public ColorBackground(ColorType _type) {
	
		type = _type;

	}
}

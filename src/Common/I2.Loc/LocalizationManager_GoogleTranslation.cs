/*
 * Auto-translation flags; AutoTranslated_All sets every bit of the low byte.
 */
namespace I2.Loc
{
	public enum TranslationFlag { AutoTranslated_Normal=1, AutoTranslated_Touch=2, AutoTranslated_All=255 };
}

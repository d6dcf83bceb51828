/// <summary>
/// A text list of the score board (an NGUI UITextList).
/// </summary>
public class UISyncTextList : UITextList {
}

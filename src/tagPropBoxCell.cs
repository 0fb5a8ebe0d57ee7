/// <summary>
/// One cell of the user's prop box.
/// </summary>
public class tagPropBoxCell {
}

/// <summary>
/// What Get_Current_Offer returns after a game; None offers nothing.
/// </summary>
public enum Offer_Enum { None, New_Content, Video_Wheel, Gift_Crystall }

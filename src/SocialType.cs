/// <summary>
/// Which social service a social skin goes through, read from Skin.social_type.
/// </summary>
public enum SocialType { fb, tw, inst }

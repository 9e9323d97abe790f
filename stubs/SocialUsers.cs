// Not part of any outside library: the sign-in stand-ins (VK, Facebook, Google Play Games) sign in
// the user that the start names here; with no user set, a sign-in fails as a cancelled one does.
public static class SocialUsers
{
    public static string VkId;
    public static string VkName;
    public static string FbId;
    public static string FbName;
    public static string GoogleId;
    public static string GoogleName;
}

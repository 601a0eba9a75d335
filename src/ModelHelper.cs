/// <summary>
/// Static slot for the Model that GameController's Awake creates.
/// </summary>
public static class ModelHelper {
    public static Model model;
}

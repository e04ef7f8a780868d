/// <summary>
/// Pairs an animation name with the resource paths that make it up.
/// </summary>
public class AnimationRes
{
    public AnimationRes(string name,string[] path)
    {
        this.Name = name;
        this.Path = path;
    }

    public string Name { get; set; }

    public string[] Path { get; set; }
}

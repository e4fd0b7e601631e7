public class GameParameter
{
    private readonly float _min;
    private readonly float _max;

    public float rate { get; set; }

    /// <summary>
    /// Goes from min at rate 0 to max at rate 1.
    /// </summary>
    public float value
    {
        get { return _min + (_max - _min) * rate; }
    }

    public GameParameter(float min, float max, float rate)
    {
        _min = min;
        _max = max;
        this.rate = rate;
    }
}

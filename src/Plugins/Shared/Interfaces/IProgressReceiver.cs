/// <summary>
/// Lets an implementer be handed progress as a single float value.
/// </summary>
public interface IProgressReceiver
{
    void Receive(float f);
}

/// <summary>
/// Lets an object take an interaction with an integer direction, and end it.
/// </summary>
public interface IInteractable
{
    void Interact(int direction);
    void StopInteraction();
}

using AdvancedInspector;

// KEYWORDS: send message, trigger action, global event

public class ActionSendMessage : ActionBehaviour
{
}

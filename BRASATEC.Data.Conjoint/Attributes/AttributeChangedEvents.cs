/*
 * Declares eight Prism event types with no payload, so a subscriber learns only which kind of
 * attribute edit happened.
 */
using Prism.Events;

namespace BRASATEC.Desktop.Application.Conjoint.Attributes
{
    // Payload-free events the attribute view publishes when the attribute model is edited.
    public class AttributeLabelChangedEvent : PubSubEvent { }
    public class AttributeVariableTypeChangedEvent : PubSubEvent { }
    public class AttributeRankOrderChangedEvent : PubSubEvent { }
    public class AttributeIsPriceChangedEvent : PubSubEvent { }
    public class AttributeCodingMethodChangedEvent : PubSubEvent { }
    public class AttributeLevelLabelChangedEvent : PubSubEvent { }
    public class AttributeLevelValueChangedEvent : PubSubEvent { }
    public class AttributeInteractionChangedEvent : PubSubEvent { }
}

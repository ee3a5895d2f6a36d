/*
 * Holds settings for an accordion group: it needs a vertical layout, a size fitter and a toggle
 * group on its object, and it exposes whether sections switch instantly or by a tween, and the
 * tween's length, 0.3 s by default.
 */
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween
        }

        [SerializeField]
        Transition m_Transition;
        public Accordion.Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        [SerializeField]
        float m_TransitionDuration = 0.3f;
        public float transitionDuration
        {
            get { return m_TransitionDuration; }
            set { m_TransitionDuration = value; }
        }

    }
}

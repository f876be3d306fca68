using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// A control that can hold the keypad focus.
    /// </summary>
    public interface IFocusable
    {
        /// <summary>
        /// Centre of the control in the coordinates of its pane.
        /// </summary>
        Point FocusCenter { get; }

        /// <summary>
        /// Shows or hides the focus highlight.
        /// </summary>
        bool Highlighted { set; }

        /// <summary>
        /// Acts as if the control were pressed.
        /// </summary>
        void Press();
    }

    /// <summary>
    /// Provider of the FocusManager of the hosting pane.
    /// </summary>
    public interface IFocusManagerProvider
    {
        FocusManager GetFocusManager();
    }

    /// <summary>
    /// Focus-navigation policy: picks the control the focus moves to.
    /// </summary>
    public interface IFocusPolicy
    {
        IFocusable Next(IFocusable current, IFocusable[] candidates, Keys direction);
    }

    /// <summary>
    /// Two-dimensional focus navigation: the nearest control in the direction of the arrow key.
    /// </summary>
    public class FocusPolicy2D : IFocusPolicy
    {
        public IFocusable Next(IFocusable current, IFocusable[] candidates, Keys direction)
        {
            Point from = current.FocusCenter;
            IFocusable best = null;
            double bestDistance = double.MaxValue;
            foreach (IFocusable candidate in candidates)
            {
                Point to = candidate.FocusCenter;
                int along = direction == Keys.Left ? from.X - to.X : direction == Keys.Right ? to.X - from.X
                          : direction == Keys.Up ? from.Y - to.Y : to.Y - from.Y;
                int across = direction == Keys.Left || direction == Keys.Right ? to.Y - from.Y : to.X - from.X;
                double distance = along + 2.0 * System.Math.Abs(across);
                if (candidate != current && along > 0 && distance < bestDistance)
                {
                    best = candidate;
                    bestDistance = distance;
                }
            }
            return best;
        }
    }

    /// <summary>
    /// Moves the keypad focus between the IFocusable controls of a pane.
    /// </summary>
    public class FocusManager
    {
        private Control[] _roots = new Control[0];
        private IFocusPolicy _policy = new FocusPolicy2D();
        private IFocusable _focus;

        /// <summary>
        /// The visible IFocusable controls inside a control.
        /// </summary>
        public static IFocusable[] FindFocusableControls(Control control)
        {
            List<IFocusable> found = new List<IFocusable>();
            foreach (Control child in control.Controls)
            {
                if (!child.Visible)
                {
                    continue;
                }
                if (child is IFocusable)
                {
                    found.Add((IFocusable)child);
                }
                found.AddRange(FindFocusableControls(child));
            }
            return found.ToArray();
        }

        /// <summary>
        /// Sets the controls whose IFocusable children take the focus.
        /// </summary>
        public void SetFocusableControls(bool wrap, params Control[] controls)
        {
            _roots = controls.Where(c => c != null).ToArray();
        }

        public void SetPolicy(IFocusPolicy policy)
        {
            _policy = policy;
        }

        public IFocusable GetFocus()
        {
            return _focus;
        }

        /// <summary>
        /// Gives the focus to a control, if it is one of the focusable controls.
        /// </summary>
        /// <returns>The control that has the focus afterwards.</returns>
        public IFocusable SetFocus(IFocusable focusable)
        {
            if (focusable != null && Candidates().Contains(focusable))
            {
                if (_focus != null)
                {
                    _focus.Highlighted = false;
                }
                _focus = focusable;
                _focus.Highlighted = true;
            }
            return _focus;
        }

        /// <summary>
        /// The control the focus goes to when none has it: the first focusable control.
        /// </summary>
        public IFocusable Default()
        {
            return Candidates().FirstOrDefault();
        }

        /// <summary>
        /// Moves the focus in the direction of an arrow key, as the policy says.
        /// </summary>
        public void Move(Keys direction)
        {
            IFocusable[] candidates = Candidates();
            if (_focus == null || !candidates.Contains(_focus))
            {
                SetFocus(candidates.FirstOrDefault());
                return;
            }
            IFocusable next = _policy.Next(_focus, candidates, direction);
            if (next != null)
            {
                SetFocus(next);
            }
        }

        private IFocusable[] Candidates()
        {
            return _roots.SelectMany(FindFocusableControls).ToArray();
        }
    }
}

/*
 * Adds a layout inflater that builds elements named "ReusableControlFactory" itself and gives each
 * one the id of the layout being inflated and a running index. Inflate stores the resource id
 * before delegating, and the attached factory reads it while that same inflation runs. The index
 * counts up across every such control this inflater creates, and this class never resets it. The
 * factory returns null for any other name, so those elements go on to OnCreateView, which tries
 * the android.widget. prefix first.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using App3.Controls.ContentControls;
using Java.Lang;

namespace WellaVik.Android.Common.Controls.ContentControls;

public class AexLayoutInflater : LayoutInflater
{
    /// <summary>
    /// Next index to hand out; a clone made by CloneInContext starts again at 0.
    /// </summary>
    public int NextControlFactoryIndex { get; set; }

    private int _CurrentXmlResourceId;

    public AexLayoutInflater(LayoutInflater original, Context context) : base(original, context)
    {
        Factory = new AexLayoutInflaterFactory(this);
    }

    public AexLayoutInflater(Context context) : base(context)
    {
        Factory = new AexLayoutInflaterFactory(this);
    }

    protected override View OnCreateView(string name, IAttributeSet attrs)
    {
        View view = null;

        try
        {
            // A missing class throws rather than returning null, so the exception is swallowed to
            // let the base lookup below run.
            view = CreateView(name, "android.widget.", attrs);
        }
        catch (ClassNotFoundException)
        {
        }

        if (view == null)
        {
            view = base.OnCreateView(name, attrs);
        }

        return view;
    }

    public override LayoutInflater CloneInContext(Context newContext)
    {
        return new AexLayoutInflater(this, newContext);
    }

    public override View Inflate(int resource, ViewGroup root, bool attachToRoot)
    {
        // Stored first because the factory reads it during base.Inflate to tag the controls it
        // creates.
        _CurrentXmlResourceId = resource;
        return base.Inflate(resource, root, attachToRoot);
    }

    public class AexLayoutInflaterFactory : Java.Lang.Object, IFactory
    {
        private AexLayoutInflater _Parent;

        public AexLayoutInflaterFactory(AexLayoutInflater parent)
        {
            _Parent = parent;
        }

        public View OnCreateView(string name, Context context, IAttributeSet attrs)
        {
            View view;

            // For example, two such elements in one layout get indices 0 and 1, and the next
            // layout continues from 2.
            if (name == "ReusableControlFactory")
            {
                view = new ReusableControlFactory(context, attrs);
                ((ReusableControlFactory)view).SetXmlResourceInfo(_Parent._CurrentXmlResourceId, _Parent.NextControlFactoryIndex);
                _Parent.NextControlFactoryIndex++;
                return view;
            }

            return null;
        }
    }

}

/*
 * Bundles a view model type, its arguments and a forward flag into one result.
 */
using System;

namespace WellaVik.UiController.Models.Base
{
    public class ApplyResult
    {
        public Type ViewModelType { get; set; }
        public object Args { get; set; }
        public bool IsForward { get; set; }
    }
}

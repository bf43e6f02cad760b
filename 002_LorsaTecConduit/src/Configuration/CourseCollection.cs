/*
 * A keyed collection of course settings, with each CourseElement stored under its Id. Get and
 * Remove look courses up directly by that Guid.
 */
using System;

namespace LorsaTec.Conduit.Configuration
{
    internal class CourseCollection : BasicConfigurationElementCollection<CourseElement>
    {
        protected override object GetElementKey(System.Configuration.ConfigurationElement element)
        {
            return ((CourseElement)element).Id;
        }

        public bool Remove(Guid courseId)
        {
            try
            {
                BaseRemove(courseId);
                return true;
            }
            catch (Exception)
            {
                // As with the base Remove, false only means BaseRemove threw.
                return false;
            }
        }

        public CourseElement Get(Guid courseId)
        {
            return (CourseElement)BaseGet(courseId);
        }
    }
}

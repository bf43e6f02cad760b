/*
 * A single course setting: the Id, which is the collection key, and a visibility value that
 * defaults to CourseVisibility.Unset.
 */
using System;
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    internal class CourseElement : ConfigurationElement
    {
        [ConfigurationProperty("Id", IsRequired = true, IsKey = true)]
        public Guid Id { get => (Guid)base["Id"]; set => base["Id"] = value; }

        [ConfigurationProperty("Visibility", IsRequired = true, DefaultValue = CourseVisibility.Unset)]
        public CourseVisibility Visibility { get => (CourseVisibility)base["Visibility"]; set => base["Visibility"] = value; }
    }
}

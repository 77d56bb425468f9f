/*
 * Base of the view models: copies values between a model and the view model, property by property,
 * by name.
 */
namespace WpfCommon
{
    using System.Reflection;

    public class ViewModelNotifiable : Notifiable
    {
        /// <summary>
        /// Copies each public property of the model into this object's writable public property of
        /// the same name and a fitting type.
        /// </summary>
        public void UpdateFromModel<T>(T model)
        {
            Copy(model, this);
        }

        /// <summary>
        /// Copies each public property of this object into the model's writable public property of
        /// the same name and a fitting type.
        /// </summary>
        public void UpdateToModel<T>(T model)
        {
            Copy(this, model);
        }

        private static void Copy(object source, object target)
        {
            if (source == null || target == null)
            {
                return;
            }

            foreach (PropertyInfo from in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                PropertyInfo to = target.GetType().GetProperty(from.Name, BindingFlags.Public | BindingFlags.Instance);
                if (from.CanRead && from.GetIndexParameters().Length == 0 && to != null && to.CanWrite
                    && to.GetSetMethod() != null && to.PropertyType.IsAssignableFrom(from.PropertyType))
                {
                    to.SetValue(target, from.GetValue(source));
                }
            }
        }
    }
}

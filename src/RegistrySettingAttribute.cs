/*
 * Attribute holding a registry key, a value name, a default value and an optional value type; the
 * three-argument constructor leaves the type null. Every property also has a setter, so named
 * arguments in an attribute usage can replace what the constructor set.
 */
using System;

namespace UlsGump
{
  class RegistrySettingAttribute : Attribute
  {
    string m_key;
    string m_valueName;
    object m_defaultValue;
    Type m_type;

    public RegistrySettingAttribute( string key, string valueName, object defaultValue )
      : this( key, valueName, defaultValue, null )
    {

    }

    public RegistrySettingAttribute( string key, string valueName, object defaultValue, Type type )
    {
      m_key = key;
      m_valueName = valueName;
      m_defaultValue = defaultValue;
      m_type = type;
    }

    public string Key
    {
      get { return m_key; }
      set { m_key = value; }
    }

    public string ValueName
    {
      get { return m_valueName; }
      set { m_valueName = value; }
    }

    public object DefaultValue
    {
      get { return m_defaultValue; }
      set { m_defaultValue = value; }
    }

    public Type ValueType
    {
      get { return m_type; }
      set { m_type = value; }
    }
  }
}

using System.Xml;

namespace XmlFormManager.Tests
{
    // A form with two categories and parameters of several kinds, and a paramlist for it.
    static class Sample
    {
        public const string Form = @"<form name='Breaker' w='400' h='300' splitter='50' commentlines='4' category-width='150'>
  <category name='General'><cond><![CDATA[true]]></cond>
    <parameter name='Enab' desc='Enabled' type='Boolean' group='Main'><value>true</value><cond>true</cond><vis>true</vis><help/>
      <choice>true=On</choice><choice>false=Off</choice></parameter>
    <parameter name='Mode' desc='Mode' type='Choice' group='Main'><value>1</value><cond>Enab</cond><vis>true</vis><help/>
      <choice>0=Manual</choice><choice>1=Timed</choice></parameter>
    <parameter name='Tdel' desc='Delay' type='Real' group='' unit='s' min='0' max='10' content_type='Literal' intent='Input'><value>0.05</value><cond>Mode == 1 &amp;&amp; Enab</cond><vis>true</vis><help/></parameter>
    <parameter name='Gnd' desc='Grounded' type='Boolean' group=''><value>false</value><cond>Nph == 1</cond><vis>true</vis><help/></parameter>
    <parameter name='Nph' desc='Phases' type='Integer' group='' unit='' min='1' max='3' content_type='Literal' intent='Input'><value>3</value><cond>true</cond><vis>true</vis><help/></parameter>
  </category>
  <category name='Data'><cond><![CDATA[Nph > 1]]></cond>
    <parameter name='Curve' desc='Curve' type='Table' group='' table_type='Real' precision='2' autosizemode='None'><value>Real</value><cond>true</cond><vis>true</vis><help/>
      <column label='I' width='50'/><column label='t' width='60'/><row><![CDATA[1,2]]></row><row><![CDATA[3,4.5]]></row></parameter>
    <parameter name='Zs' desc='Impedance' type='Complex' group='' unit='ohm' min='-100' max='100' content_type='Literal' intent='Input'><value>(1, 2)</value><cond>true</cond><vis>true</vis><help/></parameter>
    <parameter name='Label' desc='Label' type='Text' group='' allowemptystr='false' min='0' max='8'><value>BRK</value><cond>true</cond><vis>true</vis><help/>
      <regex><![CDATA[^[A-Z]+$]]></regex><error_msg>Capitals only</error_msg></parameter>
  </category>
</form>";

        public static XmlElement Load()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Form);
            return doc.DocumentElement;
        }

        public static XmlElement Paramlist(params string[] name_values)
        {
            XmlElement list = new XmlDocument().CreateElement("paramlist");
            for (int i = 0; i < name_values.Length; i += 2)
            {
                XmlElement param = list.OwnerDocument.CreateElement("param");
                param.SetAttribute("name", name_values[i]);
                param.SetAttribute("value", name_values[i + 1]);
                list.AppendChild(param);
            }
            return list;
        }
    }
}

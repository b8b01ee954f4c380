// Namespaces that files of this part import without using any of their types.
namespace XmlProperty.Base { }
namespace XmlFormManager.ICommand { }

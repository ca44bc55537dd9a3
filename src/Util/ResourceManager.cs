using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.Windows.Controls.Primitives;

namespace DownloadTool.Util
{
  public class ResourceManager
  {
    public static string GetResourceValue(string rescourceKey)
    {
      object value = GetResourceObject(rescourceKey);
      if (value != null)
      {
        return value.ToString();
      }
      else
      {
        return "";
      }
    }

    public static ImageSource GetImageSourceValue(string rescourceKey)
    {
      ImageSource value = GetResourceObject(rescourceKey) as ImageSource;
      if (value != null)
      {
        return value;
      }
      else
      {
        Trace.TraceWarning("the resource <" + rescourceKey + "> is not ImageSource");
        return null;
      }
    }

    public static Brush GetBrushValue(string rescourceKey)
    {
      Brush value = GetResourceObject(rescourceKey) as Brush;
      if (value != null)
      {
        return value;
      }
      else
      {
        Trace.TraceWarning("the resource <" + rescourceKey + "> is not Brush");
        return Brushes.Black;
      }
    }

    public static object GetResourceObject(string rescourceKey)
    {
      object result = null;
      if (!string.IsNullOrEmpty(rescourceKey))
      {

        try
        {
          result = System.Windows.Application.Current?.FindResource(rescourceKey);
        }
        catch (Exception e)
        {
          Trace.TraceWarning("get resource<" + rescourceKey + "> exception: " + e.Message);
        }
      }

      return result;
    }
  }
}

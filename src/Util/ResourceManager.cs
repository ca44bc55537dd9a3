/*
 * Looks up WPF application resources by key and returns them as a string, an image or a brush.
 * GetResourceObject performs the lookup for all three getters. It returns null for a null or empty
 * key, when there is no current Application, or when FindResource throws because the key is
 * missing. Each typed getter applies its own fallback: an empty string, null, or black.
 */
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
    public static string GetResourceValue(string resourceKey)
    {
      object value = GetResourceObject(resourceKey);
      if (value != null)
      {
        // Any resource type is converted with ToString; for example, a double resource of 12
        // becomes "12".
        return value.ToString();
      }
      else
      {
        return "";
      }
    }

    public static ImageSource GetImageSourceValue(string resourceKey)
    {
      ImageSource value = GetResourceObject(resourceKey) as ImageSource;
      if (value != null)
      {
        return value;
      }
      else
      {
        Trace.TraceWarning("the resource <" + resourceKey + "> is not ImageSource");
        return null;
      }
    }

    public static Brush GetBrushValue(string resourceKey)
    {
      Brush value = GetResourceObject(resourceKey) as Brush;
      if (value != null)
      {
        return value;
      }
      else
      {
        Trace.TraceWarning("the resource <" + resourceKey + "> is not Brush");
        // A missing key or a resource that is not a Brush yields black instead of null, so callers
        // can assign the result directly.
        return Brushes.Black;
      }
    }

    public static object GetResourceObject(string resourceKey)
    {
      object result = null;
      if (!string.IsNullOrEmpty(resourceKey))
      {

        try
        {
          // FindResource throws when the key is not found, so a missing key ends up in the catch
          // block and returns null.
          result = System.Windows.Application.Current?.FindResource(resourceKey);
        }
        catch (Exception e)
        {
          Trace.TraceWarning("get resource<" + resourceKey + "> exception: " + e.Message);
        }
      }

      return result;
    }
  }
}

/*
 * Holds a video's title, description, links and a decimal view count.
 */
namespace Melnolix.Domain.Dtos;
public class Video
{
    public string Titulo { get; set; }
    public string Descricao { get; set; }
    public string Url { get; set; }
    public string UrlThumb { get; set; }
    public decimal Views { get; set; }
}

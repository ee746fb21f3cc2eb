/*
 * Groups a couple's relationship indicators, each with a title and a point score, under one couple
 * id.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Melnolix.Domain.Dtos.IndicadoresCasal;

public class PilaresRelacao: ObservableObject
{
    public string CasalId {get;set;}
    /// <summary>
    /// ObservableCollection notifies bound views when items are added or removed. Changing Pontos
    /// on an item does not notify.
    /// </summary>
    public ObservableCollection<IndicadorPilar> Indicadores{get;set;} = new();
}

public class IndicadorPilar
{
    public string Id { get; set; }
    public string Titulo { get; set; }
    public int Pontos { get; set; }
}

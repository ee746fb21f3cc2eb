/*
 * Fills a relationship-pillars model with four fixed titled indicators, each given a fresh random
 * score, and empties them on demand. Refresh runs once from the constructor and again through its
 * generated command, while ChangeView clears the list without refilling it.
 */
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Melnolix.Db;
using Melnolix.Domain;
using Melnolix.Domain.Dtos.IndicadoresCasal;
using Melnolix.Domain.Enums;
using System.Threading.Tasks;
using Melnolix.Provider;
using Melnolix.Services;
using System;
using Melnolix.Pages.Popups;
namespace Melnolix.ViewModels;

public partial class IndicadoresCasalViewModel: BaseViewModel
{

    [ObservableProperty] private bool isEmpty = false;
    
    [ObservableProperty] private PilaresRelacao indicadoresRelacao = new PilaresRelacao();
    public IndicadoresCasalViewModel() {
        Refresh();
    }


    [RelayCommand]
    private void ChangeView() {
        IndicadoresRelacao.Indicadores.Clear();
    }
    [RelayCommand]
    public override Task Refresh() {    
        HapticFeedback.Perform(HapticFeedbackType.Click);
        // Clearing first means every Refresh leaves exactly four entries, not a growing list.
        IndicadoresRelacao.Indicadores.Clear();
        
        
        // Next(0,100) excludes its upper bound, so each score falls in 0 through 99; each line
        // builds its own Random.
        IndicadoresRelacao?.Indicadores.Add(new IndicadorPilar() { Titulo = "Financeiro", Pontos = new Random().Next(0,100) }) ;
        IndicadoresRelacao?.Indicadores.Add(new IndicadorPilar() { Titulo = "Paixão", Pontos = new Random().Next(0,100) });
        IndicadoresRelacao?.Indicadores.Add(new IndicadorPilar() { Titulo = "Individualidade", Pontos = new Random().Next(0,100) });
        IndicadoresRelacao?.Indicadores.Add(new IndicadorPilar() { Titulo = "Sexualidade", Pontos = new Random().Next(0,100) });
        
        return Task.CompletedTask;
    }
}

using Melnolix.Domain.Dtos;
using Xunit;

namespace Melnolix.Tests;

public class MetasDoCasalTests
{
    private static MetasDoCasal MetaValida() => new()
    {
        CasalId = "c1",
        PessoaId = "p1",
        Objetivo = "Viagem",
        ValorTotal = 1000,
        ValorPoupar = 100,
        DiasLembrete = 30,
        DataLimite = DateTime.Now.AddDays(60)
    };

    [Fact]
    public void IsValid_reporta_a_primeira_regra_quebrada()
    {
        Assert.True(MetaValida().IsValid().IsValid);

        var semObjetivo = MetaValida();
        semObjetivo.Objetivo = "";
        Assert.Equal("Objetivo não pode ser vazio.", semObjetivo.IsValid().Message);

        var pouparMaisQueTotal = MetaValida();
        pouparMaisQueTotal.ValorPoupar = 1001;
        Assert.Equal("ValorPoupar deve ser maior que zero e menor ou igual ao ValorTotal.", pouparMaisQueTotal.IsValid().Message);

        var dataPassada = MetaValida();
        dataPassada.DataLimite = DateTime.Now.AddMinutes(-1);
        Assert.Equal("DataLimite deve ser uma data futura.", dataPassada.IsValid().Message);
    }
}

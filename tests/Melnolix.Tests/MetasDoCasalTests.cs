/*
 * Unit test of the goal DTO's validation: a goal whose amount to save (1001) exceeds its total
 * (1000) must fail IsValid with the message about the allowed saving range.
 */
using Melnolix.Domain.Dtos;
using Xunit;

namespace Melnolix.Tests;

public class MetasDoCasalTests
{
    [Fact]
    public void IsValid_recusa_poupar_mais_que_o_total()
    {
        var meta = new MetasDoCasal
        {
            CasalId = "c1",
            PessoaId = "p1",
            Objetivo = "Viagem",
            ValorTotal = 1000,
            ValorPoupar = 1001,
            DiasLembrete = 30,
            DataLimite = DateTime.Now.AddDays(60)
        };
        Assert.Equal("ValorPoupar deve ser maior que zero e menor ou igual ao ValorTotal.", meta.IsValid().Message);
    }
}

/*
 * Holds a partner category with its cover photo, description, active flag, partners and the
 * validation fields ValidatedCalled, ErrosValidacao and Erros.
 */
using System;
using System.Collections.Generic;

namespace Melnolix.Domain.Dtos;

public class Categoria
{
    public string FotoCapa { get; set; }
    public string Descricao { get; set; }
    public bool Ativa { get; set; }
    public List<Parceiro> Parceiros { get; set; }
    public string Id { get; set; }
    public bool ValidatedCalled { get; set; }
    public Dictionary<string, string> ErrosValidacao { get; set; }
    public object Erros { get; set; }
    public DateTime DataCadastro { get; set; }
}

/*
 * Converts whole numbers and decimal amounts into Portuguese words for reais and centavos.
 * DecimalParaExtenso splits the amount into whole reais and cents and sends each part through
 * NumeroParaExtenso. That method handles thousands, then hundreds, then tens, then units.
 */
using System;

namespace Melnolix.Misc
{
    public class NumeroPorExtenso
    {

        private static readonly string[] Unidade = { "", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove", "dez", "onze", "doze", "treze", "catorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove" };
        private static readonly string[] Dezena = { "", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa" };
        private static readonly string[] Centena = { "", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos" };

        private static string NumeroParaExtenso(int numero)
        {
            if (numero == 0) return "zero";
            if (numero == 100) return "cem"; // Caso especial para 100

            string extenso = "";

            if (numero >= 1000)
            {
                int milhar = numero / 1000;
                // A single thousand is written without a count. For example, 1050 gives milhar 1,
                // so "mil"; the remainder 50 is below 100, so " e " is added, giving "mil e
                // cinquenta".
                extenso += (milhar == 1 ? "" : NumeroParaExtenso(milhar) + " ") + "mil";
                numero %= 1000;
                if (numero > 0) extenso += (numero < 100) ? " e " : ", ";
            }

            if (numero >= 100)
            {
                int centena = numero / 100;
                // A remainder of exactly 100 after the thousands becomes "cem". For example, 2100
                // gives "dois mil, cem".
                extenso += (numero == 100) ? "cem" : Centena[centena];
                numero %= 100;
                if (numero > 0) extenso += " e ";
            }

            // Values up to 19 skip this block and come straight from Unidade. For example, 47
            // gives "quarenta e sete".
            if (numero >= 20)
            {
                int dezena = numero / 10;
                extenso += Dezena[dezena];
                numero %= 10;
                if (numero > 0) extenso += " e ";
            }

            if (numero > 0) extenso += Unidade[numero];

            return extenso;
        }

        public static string DecimalParaExtenso(decimal valor)
        {
            int inteiro = (int)Math.Truncate(valor);
            // Cents are truncated, not rounded. For example, 12.345 gives inteiro 12 and centavos
            // 34.
            int centavos = (int)((valor - inteiro) * 100);

            string extenso = NumeroParaExtenso(inteiro) + " reais";
            // When there are no cents, the "e ... centavos" part is left out. For example, 0.50
            // gives "zero reais e cinquenta centavos".
            if (centavos > 0) extenso += " e " + NumeroParaExtenso(centavos) + " centavos";

            return extenso;
        }
    }
}

/*
 * Holds the player's coin balance, which is loaded from SaveLoad at Start and shown in a text
 * label. Each deposit or withdrawal updates the label and saves at once. Assigning a whole balance
 * through the property setter also refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PiggyBank : MonoSingleton<PiggyBank>
{
    Animator animator;
    Currency bankCurrency;

    [SerializeField] Text bankText;

    private void Start()
    {
        animator = GetComponent<Animator>();
        BankCurrency = SaveLoad.LoadCoins();
    }

    public void Deposit()
    {
        bankCurrency.coins++;
        bankText.text = bankCurrency.coins.ToString();
        animator.SetTrigger("deposit");
        SaveLoad.SaveCoins(bankCurrency);
    }

    public void Withdraw(int amount)
    {
        bankCurrency.coins -= amount;
        bankText.text = bankCurrency.coins.ToString();
        // Withdrawals reuse the deposit animation trigger.
        animator.SetTrigger("deposit");
        SaveLoad.SaveCoins(bankCurrency);
    }

    public Currency BankCurrency
    {
        get
        {
            return bankCurrency;
        }

        set
        {
            bankCurrency = value;
            bankText.text = bankCurrency.coins.ToString();
        }
    }

}
